/*
 * Runs a modal name-entry window: while it is open, the listed buttons are locked and the listed
 * objects hidden, and both Close and a valid Enter restore them and deactivate the window. A valid
 * name goes to the leaderboard controller and LeaderboardsScreenScript.playerName, while an
 * invalid one sets WarningText and re-runs Refresh.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputWindowController : MonoBehaviour
{
    public string TitleText, SubtitleText, InputPlaceholderText, WarningText;
    public bool customText;
    public LeaderboardController LC;
    public TMP_Text Title, Subtitle;
    public TMP_InputField InputField;
    public TMP_Text InputPlaceholder, Warning;

    public Button closeButton;

    public Button[] buttonsToCloseWhileOpen;
    public GameObject[] objectsToCloseWhileOpen;

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Warning messages set by Enter reach the Warning label only when customText is true.
        if (customText)
        {
            Title.text = TitleText;
            Subtitle.text = SubtitleText;
            InputPlaceholder.text = InputPlaceholderText;
            Warning.text = WarningText;
        }

        foreach (Button b in buttonsToCloseWhileOpen)
        {
            b.interactable = false;
        }
        foreach (GameObject o in objectsToCloseWhileOpen)
        {
            o.SetActive(false);
        }
    }

    public void Close()
    {
        // Refresh locks the buttons and hides the objects, so the restoring loops must come after
        // it.
        Refresh();
        foreach (Button b in buttonsToCloseWhileOpen)
        {
            b.interactable = true;
        }
        foreach (GameObject o in objectsToCloseWhileOpen)
        {
            o.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    public void Enter()
    {
        if(containsSymbols(InputField.text))
        {
            WarningText = "Name contains illegal characters.";
            Refresh();
            return;
        }
        // A name of exactly 20 characters is accepted.
        if (InputField.text.Length > 20)
        {
            WarningText = "Name too long.";
            Refresh();
            return;
        }

        print("setting player name");
        Refresh();
        LC.setPlayerName(InputField.text);
        LeaderboardsScreenScript.playerName = InputField.text;
        gameObject.SetActive(false);

        foreach (Button b in buttonsToCloseWhileOpen)
        {
            b.interactable = true;
        }
        foreach (GameObject o in objectsToCloseWhileOpen)
        {
            o.SetActive(true);
        }
    }

    bool containsSymbols(string input)
    {
        // An empty name fails the pattern's '+' and counts as containing symbols; for example,
        // "Bob_1" passes and "Bob!" is rejected.
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9_]+$");

        if (r.IsMatch(input)) return false;
        return true;
    }
}
