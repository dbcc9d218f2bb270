/*
 * Plays a cutscene of text lines for one chapter. Each Script holds one chapter's Dialogue
 * entries, and each entry gives its text, alignment and colour. Start picks the chapter, either
 * from the inspector or from GLOBALSCRIPT.levelsAvailable in blocks of five levels, and types the
 * first line. StartTyping(true) moves to the next line, and past the last line endCutscene turns
 * on the loading screen. Typing reveals each line one character at a time with longer pauses after
 * punctuation, while Update keeps copying the latest partial text to the display.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class Script
{
    public string chapterName;
    public Dialogue[] dialogue;
}

[System.Serializable]

public class Dialogue
{
    [TextArea]
    public string text;

    public TextAlignmentOptions alignment;

    public Color color = Color.white;
}
public class TypingTextEffect : MonoBehaviour
{
    public bool manuallySelectChapterNumber;
    public int chapterNumberManual;
    /// <summary>
    /// Because this is static, the chapter chosen in Start is shared by every instance and stays
    /// set after this object is gone.
    /// </summary>
    public static int chapterNumber;
    [Space(10f)]
    public Script[] Chapter;
    [Space(20f)]
    private string totalText;
    private string currentText;
    public TMP_Text textdisplay;
    public loadingScreenController LSC;
    private int dialoguenumber;
    private float typeDelay = 0.01f;

    // Start is called before the first frame update
    private void Start()
    {
        if (manuallySelectChapterNumber)
        {
            chapterNumber = chapterNumberManual;
        }
        else
        {
            // Integer division groups levels in fives: levelsAvailable 1 to 5 gives chapter 0, and
            // 6 to 10 gives chapter 1.
            chapterNumber = (GLOBALSCRIPT.levelsAvailable - 1) / 5;
        }
        dialoguenumber = 0;
        StartTyping(false);
    }

    // Update is called once per frame
    private void Update()
    {
        textdisplay.text = currentText;
    }

    public void StartTyping(bool increment)
    {
        textdisplay.text = "";
        if (increment)
        {
            dialoguenumber += 1;
        }
        if (dialoguenumber >= Chapter[chapterNumber].dialogue.Length)
        {
            endCutscene();
        }
        else
        {
            totalText = Chapter[chapterNumber].dialogue[dialoguenumber].text;
            textdisplay.color = Chapter[chapterNumber].dialogue[dialoguenumber].color;
            textdisplay.alignment = Chapter[chapterNumber].dialogue[dialoguenumber].alignment;
            StartCoroutine(Typing());
        }
    }

    public void endCutscene()
    {
        LSC.gameObject.SetActive(true);
        // Chapter 0 loads level 0, and every other chapter loads level 1.
        if (chapterNumber == 0)
        {
            LSC.loadLevel(0);
        }
        else
        {
            LSC.loadLevel(1);
        }
    }

    private IEnumerator Typing()
    {
        for (int i = 1; i <= totalText.Length; i++)
        {
            currentText = totalText.Substring(0, i);
            textdisplay.text = currentText;

            // With typeDelay 0.01, the pause is 0.2 s after . ? or !, 0.1 s after , or :, and 0.01
            // s after anything else.
            if (currentText.EndsWith(".") || currentText.EndsWith("?") || currentText.EndsWith("!"))
            {
                yield return new WaitForSeconds(typeDelay * 20);
            }
            else if (currentText.EndsWith(",") || currentText.EndsWith(":"))
            {
                yield return new WaitForSeconds(typeDelay * 10);
            }
            else
            {
                yield return new WaitForSeconds(typeDelay);
            }
        }
    }

    /// <summary>
    /// Builds the digits of startingnumber followed by length - 1 random digits, then adds commas
    /// from the right every three digits. For example, length 5 with startingnumber 1 gives a
    /// five-digit string shaped like 1x,xxx.
    /// </summary>
    public string numberstring(int length, int startingnumber)
    {
        string RandomNumber()
        {
            return Random.Range(0, 10).ToString();
        }       //creates a number like "12345"

        string ourNumber = startingnumber.ToString();
        for (int len = 1; len < length; len++)
        {
            ourNumber = ourNumber + RandomNumber();
        }

        int commaFrequency = 1; // for every 3 numbers, add a comma

        // Each comma goes in to the right of index i, so the lower indices still to be visited
        // don't shift, and grouping stays correct for longer strings.
        for (int i = ourNumber.Length - 1; i >= 0; i--) //reverse loop
        {
            print(commaFrequency);
            // The i > 0 check stops a leading comma, such as when six digits bring the counter to
            // 6 at index 0.
            if (commaFrequency % 3 == 0 && i > 0)
            {
                ourNumber = ourNumber.Insert(i, ",");
            }
            commaFrequency += 1;
        }
        return ourNumber;
    }
}
