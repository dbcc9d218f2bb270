/*
 * Runs the endless-mode menu screen. On every enable it shows the saved plane best score and time,
 * posts a loading notice in the corner, disables the leaderboards button and starts a leaderboard
 * session. Pressing T swaps between this screen and a terminal object. ShowHelp swaps the normal
 * widgets for help images, and loadGame hands off to the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessScreenScript : MonoBehaviour
{
    public TMPro.TMP_Text demohiscore;
    public TMPro.TMP_Text demobesttime;
    public string worldType;
    public LeaderboardController LC;
    public Button leaderboardsButton;
    public MenuOverlay MO;
    public GameObject terminal;
    public GameObject[] thingsToHide;
    public GameObject[] helpImages;
    public GameObject loadings;

    void Start()
    {
        // Sets the shared leaderboard world index to 1 once, at the first Start.
        LeaderboardsScreenScript.worldIndex = 1;
    }

    void OnEnable()
    {
        demohiscore.text = PlayerPrefs.GetInt("hiscorePLANE", 0).ToString();
        demobesttime.text = convertToTime(PlayerPrefs.GetInt("besttimePLANE", 0));
        MO.setCornerText("Loading leaderboards...", new Color32(255, 182, 64, 94), 5);
        leaderboardsButton.interactable = false;

        LC.startSession();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            // This object's new state is read from the terminal before the terminal is toggled, so
            // the two always end up opposite; once this object goes inactive, its Update stops
            // listening for T.
            gameObject.SetActive(terminal.activeInHierarchy);
            terminal.SetActive(!terminal.activeInHierarchy);
        }
    }

    /// <summary>
    /// show = true hides every object in thingsToHide and shows the help images; false reverses
    /// both.
    /// </summary>
    public void ShowHelp(bool show)
    {
        foreach (GameObject i in thingsToHide)
        {
            i.SetActive(!show);
        }

        foreach (GameObject i in helpImages)
        {
            i.SetActive(show);
        }
    }

    public void WorldType(string type)
    {
        worldType = type;
    }

    /// <summary>
    /// Same format as the HUD: the input is in hundredths of a second, so 12345 becomes "02:03:45".
    /// </summary>
    private string convertToTime(int time)
    {
        int minutes = time / 6000;
        int secondsLeft = time % 6000;
        int seconds = secondsLeft / 100;
        int centiseconds = secondsLeft % 100;

        return minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + centiseconds.ToString("D2");
    }

    public void loadGame()
    {
        loadings.SetActive(true);
        // Always loads level 1; worldType is not passed on.
        loadings.GetComponent<loadingScreenController>().loadLevel(1);

    }
}
