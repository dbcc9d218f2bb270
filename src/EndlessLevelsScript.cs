/*
 * Locks the endless levels into a chain. Each time the menu is enabled, a button is interactable
 * only if the saved high score of the level before it meets that button's threshold. Buttons are
 * matched by their GameObject name. For a locked button, getLevelThreshold writes an unlock hint
 * into MenuOverlay.mouseText.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessLevelsScript : MonoBehaviour
{

    Button[] buttons;
    public int e2Threshold;
    public int e3Threshold;
    public int e4Threshold;
    public int e5Threshold;

    void OnEnable()
    {
        // The true argument also finds buttons on inactive children, so hidden buttons get the
        // right lock state too.
        buttons = GetComponentsInChildren<Button>(true);

        foreach (Button i in buttons)
        {
            switch (i.name)
            {
                // The first level is never locked.
                case "plane":
                    break;
                case "t-shape":
                    i.interactable = PlayerPrefs.GetInt("hiscorePLANE", 0) >= e2Threshold;
                    break;
                case "bagel":
                    // Later levels check the " - NORMAL" score keys, so only normal-mode scores
                    // unlock the next level.
                    i.interactable = PlayerPrefs.GetInt("hiscoreT-SHAPE - NORMAL", 0) >= e3Threshold;
                    break;
                case "diagonals":
                    i.interactable = PlayerPrefs.GetInt("hiscoreBAGEL - NORMAL", 0) >= e4Threshold;
                    break;
                case "mega":
                    i.interactable = PlayerPrefs.GetInt("hiscoreDIAGONALS - NORMAL", 0) >= e5Threshold;
                    break;
                // Buttons with any other name keep whatever interactable state they already had.
                default:
                    break;
            }
        }
    }

    public void getLevelThreshold(Button b)
    {
        string thresholdNumber = "";

        // Unlocked buttons leave mouseText unchanged.
        if (!b.interactable)
        {
            switch (b.name)
            {
                case "t-shape":
                    thresholdNumber = e2Threshold.ToString();
                    break;
                case "bagel":
                    thresholdNumber = e3Threshold.ToString();
                    break;
                case "diagonals":
                    thresholdNumber = e4Threshold.ToString();
                    break;
                case "mega":
                    thresholdNumber = e5Threshold.ToString();
                    break;
            }

            // A locked button whose name matches no case gets this text with an empty number.
            MenuOverlay.mouseText = "Score " + thresholdNumber + " on the normal mode of the previous level to unlock.";
        }

    }
}
