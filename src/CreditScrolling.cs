/*
 * Moves the credits panel from the scrollbar value, mapping 0–1 to a y offset from 0 to
 * bottomYPos. Each wheel notch moves the bar by 0.02 and turns autoscroll off for good; with no
 * wheel input, autoscroll advances the bar by 0.03 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditScrolling : MonoBehaviour
{
    public bool autoScroll = false;
    public float bottomYPos;
    public GameObject credits;
    public Scrollbar scrollbar;
    RectTransform credsRectTrans;

    // Start is called before the first frame update
    void Start()
    {
        credsRectTrans = credits.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Clamping keeps the panel between its start and bottomYPos even when the scrollbar value
        // is outside 0–1.
        credsRectTrans.anchoredPosition = new Vector2(0, Mathf.Clamp(scrollbar.value, 0, 1) * bottomYPos);

        if (Input.mouseScrollDelta.y == 1)
        {
            scrollbar.value = Mathf.Clamp(scrollbar.value, 0, 1) - 0.02f;
            autoScroll = false;
        }

        if (Input.mouseScrollDelta.y == -1)
        {
            scrollbar.value = Mathf.Clamp(scrollbar.value, 0, 1) + 0.02f;
            autoScroll = false;
        }

        if (Input.mouseScrollDelta.y == 0 && autoScroll)
        {
            scrollbar.value += Time.deltaTime * 0.03f;
        }
    }
}
