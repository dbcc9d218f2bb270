/*
 * Scrolls a UI element vertically in fixed steps with the mouse wheel, between its starting height
 * and lowerLimit.
 */
using UnityEngine;
using UnityEngine.UI;

public class mouseScrollable : MonoBehaviour
{
    RectTransform recttrans;
    float upperLimit;
    public float lowerLimit;
    public float scrollDistance;

    // Start is called before the first frame update
    void Start()
    {
        recttrans = gameObject.GetComponent<RectTransform>();
        // The starting y is the bound for wheel-up steps.
        upperLimit = recttrans.anchoredPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Only wheel deltas of exactly 1 or -1 count; other values do nothing. Wheel up moves the
        // element down by scrollDistance, and only while it is above its start.
        if(Input.mouseScrollDelta.y == 1)
        {
            if(recttrans.anchoredPosition.y > upperLimit)
            {
                recttrans.anchoredPosition += new Vector2(0, -scrollDistance);
            }
        }

        if (Input.mouseScrollDelta.y == -1)
        {
            // Wheel down moves it up while it is below lowerLimit. The check happens before the
            // step, so it can end up to one step past the limit.
            if (recttrans.anchoredPosition.y < lowerLimit)
            {
                recttrans.anchoredPosition += new Vector2(0, scrollDistance);
            }
        }
    }
}
