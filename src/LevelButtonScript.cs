/*
 * Shows a level's goals as lowercase text while the cursor is over a level button. The button's
 * Inspector index is shifted by the armoury page to find the entry in the scene's LevelList, and
 * exit restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelButtonScript : MonoBehaviour
{
    public int i;
    public Text levelInstructions;
    /// <summary>
    /// Holds the Inspector index so that exit can undo the page offset added in CursorInButton.
    /// </summary>
    int initial;
    public Text objectives;
    LevelData[] levellist;

    void Start()
    {
        levellist = GameObject.FindGameObjectWithTag("levellist").GetComponent<LevelList>().levelListArray;
        initial = i;
    }

    public void CursorInButton()
    {
        string display;
        // The offset is added on every entry, so exit must run between entries or i keeps growing.
        // For example, i = 3 on page 2 gives 13.
        i += 10 * (ArmouryScript.armouryPage - 1);
        if (gameObject.GetComponent<Button>().interactable)
        {
            print(i);
            string goal1 = levellist[i].goal1;
            int value1 = levellist[i].value1;
            string goal2 = levellist[i].goal2;
            int value2 = levellist[i].value2;
            // goal1 is the main objective; an unknown keyword shows "?".
            switch (goal1)
            {
                case "score":
                    display = "GET A SCORE OF " + value1;
                    break;
                case "time":
                    display = "SURVIVE FOR A TIME OF " + convertToTime(value1);
                    break;
                case "enemy":
                    display = "NEUTRALIZE " + value1 + " ENEMIES";
                    break;
                case "beacon":
                    display = "CHARGE UP " + value1 + " BEACONS";
                    break;
                case "boss":
                    display = "DEFEAT THE BOSS";
                    break;
                default:
                    display = "?";
                    break;
            }
            // goal2 is appended with " AND ...". An unknown or empty keyword adds nothing, and
            // "timeattack" adds a time limit to goal1 instead of a second objective.
            switch (goal2)
            {
                case "score":
                    display += " AND GET A SCORE OF " + value2;
                    break;
                case "time":
                    display += " AND SURVIVE A TIME OF " + convertToTime(value2);
                    break;
                case "enemy":
                    display += " AND NEUTRALIZE " + value2 + " ENEMIES";
                    break;
                case "beacon":
                    display += " AND CHARGE " + value2 + " BEACONS";
                    break;
                case "timeattack":
                    display += " WITHIN " + convertToTime(value2);
                    break;
                default:
                    break;
            }
            levelInstructions.text = display.ToLower();
        }
        else
        {
            // A non-interactable button shows only "?" and never reads the level data.
            display = "?";
            levelInstructions.text = display;
        }        
    }

    public void exit()
    {
        i = initial;
        levelInstructions.text = "";
    }
    string convertToTime(int d)
    {
        int minutes = d / 6000;
        int secondsLeft = d % 6000;
        int seconds = secondsLeft / 100;
        int centiseconds = secondsLeft % 100;
        return minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + centiseconds.ToString("D2");
    }
}
