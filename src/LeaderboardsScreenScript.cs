/*
 * Drives the leaderboard screen. On enable, it loads the saved name into the static playerName
 * shared with LeaderboardController, forces the name window open if no name is saved, uploads the
 * scores and shows a board. isScore decides whether the score board or the time board is shown,
 * and ToggleScore flips it. Update rewrites the greeting every frame, so a name change appears
 * without any further call.
 */
using UnityEngine.UI;
using UnityEngine;

public class LeaderboardsScreenScript : MonoBehaviour
{
    public static string playerName;
    public Text nameGreeting;
    public GameObject nameInputWindow;
    public LeaderboardController LC;
    public Text Leaderboard;
    public static int worldIndex;
    int scoreboardID;
    int timeboardID;
    bool isScore = true;

    private void OnEnable()
    {
        // GetString returns the null default when the key is missing; an empty saved string is
        // handled by the same check.
        playerName = PlayerPrefs.GetString("playername", null);
        if (playerName == null || playerName == "")
        {
            // Passing true locks the close button, so the window cannot be dismissed while no name
            // is assigned.
            OpenNameInput(true);
        }
        LC.submitAllScores();
        refreshLB();
    }

    void Update()
    {
        if (playerName == null || playerName == "")
        {
            nameGreeting.text = "UNAVAILABLE - ASSIGN YOUR NAME FIRST";
        }
        else
        {
            nameGreeting.text = "HOW GOOD ARE YOU, " + playerName + "?";
        }
    }

    /// <summary>
    /// Uploads and then fetches, but both calls only start coroutines, so the fetch does not wait
    /// for the upload to finish.
    /// </summary>
    public void refreshLB()
    {
        LC.submitAllScores();
        if (isScore)
        {
            LC.RefreshLeaderboard(LC.scoreboardID, isScore);
        }
        else
        {
            LC.RefreshLeaderboard(LC.timeboardID, isScore);
        }
    }

    public void toggleWorldIndex(int i)
    {
        // Stored in a static field so it can be read without a reference to this screen.
        worldIndex = i;
        refreshLB();
    }

    public void ToggleScore()
    {
        isScore = !isScore;
        refreshLB();
    }
    public void OpenNameInput(bool disableClose)
    {
        nameInputWindow.SetActive(true);
        InputWindowController windowIWC = nameInputWindow.GetComponent<InputWindowController>();
        // The close button is first re-enabled, because an earlier call may have locked it; it is
        // locked again below only when disableClose is true.
        windowIWC.closeButton.interactable = true;
        windowIWC.customText = true;
        // A null or empty name gets the "No Name Assigned" text, as in OnEnable.
        if (playerName == null || playerName == "")
        {
            windowIWC.customText = true;
            windowIWC.TitleText = "No Name Assigned";
            windowIWC.SubtitleText = "Please enter your name in order to upload your scores in the online Leaderboard. Name must be max 20 characters and only letters, numbers and underscores allowed.";
            windowIWC.InputField.text = "";
            windowIWC.InputPlaceholderText = "Enter name...";
            windowIWC.WarningText = "";
        }
        else
        {
            windowIWC.customText = true;
            windowIWC.TitleText = "Change Name";
            windowIWC.SubtitleText = "Enter a new name. Note that the name must be max 20 characters and only letters, numbers and underscores allowed.";
            windowIWC.InputField.text = "";
            windowIWC.InputPlaceholderText = "Change name from " + playerName + " to...";
            windowIWC.WarningText = "";
        }
        if(disableClose)
        {
            windowIWC.closeButton.interactable = false;
        }
        // The text fields set above take effect only through Refresh.
        windowIWC.Refresh();
    }
}
