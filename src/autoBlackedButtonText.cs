/*
 * Hover styling for a button. At start the label takes the button image's own colour, so it blends
 * into the button. pointEnter changes the label to the highlight colour, or, when becomesInvisible
 * is set, clears both the label and the image. pointExit puts back the colour captured at start.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class autoBlackedButtonText : MonoBehaviour
{
    TMP_Text TMPtext;
    public Color highlightedTextColor;
    Color colorOfButton;
    public bool becomesInvisible;

    private void Start()
    {
        // The colour is captured once, so later changes to the image colour are not restored on
        // exit.
        colorOfButton = GetComponent<Image>().color;
        TMPtext = GetComponentInChildren<TMP_Text>();
        TMPtext.color = colorOfButton;
    }

    public void pointEnter()
    {

        TMPtext.color = becomesInvisible ? Color.clear : highlightedTextColor;

        if (becomesInvisible)
        {
            // Change the Button Colour.
            GetComponent<Image>().color = Color.clear;
        }
    }

    public void pointExit()
    {

        TMPtext.color = colorOfButton;
        if (becomesInvisible)
        {
            GetComponent<Image>().color = colorOfButton;
        }

    }

}
