/*
 * Runs the menu overlay: it plays menu music if this object carries an AudioSource, draws a
 * tooltip beside the cursor and shows a timed corner message. Any script can set the static
 * mouseText, directly or through EnterMouseText, and Update shows the tooltip while that text is
 * non-empty. setCornerText starts a countdown, and when the countdown reaches zero Update clears
 * the message and its color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuOverlay : MonoBehaviour
{
    public AudioClip menuMusic;
    AudioSource AS;
    public Image text;
    RectTransform textrect;
    public TMP_Text mousetext;
    /// <summary>
    /// Static, so every overlay instance shows the same tooltip text; an empty string hides it.
    /// </summary>
    public static string mouseText = "";
    public Color tooltipColor;
    public TMP_Text cornertext;
    public Image cornerColor;
    float cornertimer;
    public bool cornerTextDoesNotExist;

    // Start is called before the first frame update
    void Start()
    {
        AudioSource AS;
        if(TryGetComponent<AudioSource>(out AS))
        {
            AS = GetComponent<AudioSource>();
            AS.clip = menuMusic;
            AS.Play();
        }

        // Cached once because Update changes the tooltip's pivot on every frame it is shown.
        textrect = text.GetComponent<RectTransform>();

    }

    // Update is called once per frame
    void Update()
    {
        if (mouseText != "")
        {

            text.color = tooltipColor;
            // The tooltip follows the cursor 20 pixels above it, in screen space.
            text.transform.position = Input.mousePosition + new Vector3(0, 20, 0);
            mousetext.text = mouseText;
            if (mouseText == "")
            {
                text.color = Color.clear;
            }
            else
            {
                text.color = tooltipColor;
            }

            // In the right half of the screen the pivot moves to the bottom-right corner, so the
            // box extends leftward and stays on screen.
            if (Input.mousePosition.x > Screen.width / 2)
            {
                textrect.pivot = new Vector2(1, 0);
            }
            else
            {
                textrect.pivot = new Vector2(0, 0);
            }
        }
        else
        {
            mousetext.text = "";
            text.color = Color.clear;
        }

        // With this flag set, the corner countdown never runs and the corner text is never cleared
        // here.
        if (!cornerTextDoesNotExist)
        {
            if (cornertimer > 0)
            {
                cornertimer -= Time.deltaTime;
            }
            else
            {
                // Once the timer reaches zero, this runs every frame and writes the empty message
                // and clear color again.
                setCornerText("", Color.clear, 0);
            }
        }
    }

    public void emptyMouseText()
    {
        mouseText = "";
    }

    public void EnterMouseText(string s)
    {
        mouseText = s;
    }

    public void emptycornertext()
    {
        setCornerText("", Color.clear, 0);
    }

    /// <summary>
    /// A duration of 0 makes the message last only until the next Update.
    /// </summary>
    public void setCornerText(string txt, Color col, float duration)
    {
        cornertimer = duration;
        cornertext.text = txt;
        cornerColor.color = col;
    }

}
