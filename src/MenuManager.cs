/*
 * Drives the main menu: on load it applies the saved fullscreen setting, fills the lifetime stat
 * labels from PlayerPrefs and picks a random welcome line, then fades a black cover out over the
 * first second. UI handlers switch which screen GameObject is active, toggle the extra-stats panel
 * and keep a static flag saying whether the pointer is over a main-menu button. Resetting progress
 * deletes the listed PlayerPrefs keys and rereads every stat, so the labels show the defaults at
 * once. Times are stored as whole centiseconds and formatted by convertToTime.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuManager : MonoBehaviour
{

    public string versionNumber;
    public TMP_Text hiscoretext;
    public TMP_Text besttimetext;

    public Text totalbulletsfired;
    public Text totalenemieskilled;
    public Text totaltimeplayed;
    public Text totalscoregained;
    public Text totalgamesplayed;

    public bool showMoreStats;
    public GameObject moreStats;

    /// <summary>
    /// Seconds since the scene started; it advances only while it is at most 2, so the fade work
    /// stops after that.
    /// </summary>
    private float timeElapsed;

    public GameObject mainmenuScreen;
    public GameObject modeselectScreen;
    public GameObject armouryScreen;
    public GameObject endlessScreen;

    public TextMeshProUGUI welcomeText;

    public Image cover;

    /// <summary>
    /// Static, so any script can read whether the pointer is over a main-menu button.
    /// </summary>
    public static bool mouseOnButton;

    public string[] keysToDelete;

    private void Update()
    {
        // Alpha is 1 minus the elapsed seconds: opaque at 0 s, half transparent at 0.5 s and fully
        // clear by 1 s.
        if(timeElapsed <= 2)
        {
            timeElapsed += Time.deltaTime;
            cover.color = new Color(0,0,0,1 - timeElapsed);
        }
    }
    void Start()
    {
        // A missing key reads as 1, so fullscreen is the default.
        if(PlayerPrefs.GetInt("fullscreen", 1) == 1)
        {
            Screen.fullScreen = true;
        }
        else
        {
            Screen.fullScreen = false;
        }
        

        // Missing keys read as 0, so a fresh install shows zeros and 00:00:00.
        totalbulletsfired.text = PlayerPrefs.GetInt("totalbulletsfired", 0).ToString();
        totalenemieskilled.text = PlayerPrefs.GetInt("totalenemieskilled", 0).ToString();
        totaltimeplayed.text = convertToTime(PlayerPrefs.GetInt("totaltimeplayed", 0));
        totalscoregained.text = PlayerPrefs.GetInt("totalscoregained", 0).ToString();
        totalgamesplayed.text = PlayerPrefs.GetInt("totalgamesplayed", 0).ToString();

        // The integer overload of Random.Range excludes its upper bound, so this yields 0 to 12,
        // exactly the cases in chooseText.
        welcomeText.text = chooseText(Random.Range(0, 13));

    }

    public void mouseOnButtonInMainMenu()
    {
        mouseOnButton = true;
    }

    public void mouseOffButtonInMainMenu()
    {
        mouseOnButton = false;
    }
    //Text thing for welcome

    string chooseText(int number)
    {
        switch (number)
        {
            case 0:
                return "do you like hurting other people?";
            case 1:
                return "you look like a good Joe.";
            case 2:
                return "but nothing seems to cure me of the pain.";
            case 3:
                return "every night, the dream's always the same.";
            case 4:
                return "oh, i'm running in the night so soon.";
            case 5:
                return "you keep me under your spell.";
            case 6:
                return "do you think this feeling could last forever?";
            case 7:
                return "there's something inside you, it's hard to explain.";
            case 8:
                return "now i want to see who's behind that mask.";
            case 9:
                return "nobody told me there would be days like this.";
            case 10:
                return "a real human being... and a real hero.";
            case 11:
                return "a e s t h e t i c";
            case 12:
                return "bring back outrun.";
            // Start's 0 to 12 range never reaches this; any other number returns an empty line.
            default:
                return "";
        }
    }

    public void enterCampaign()
    {
        armouryScreen.SetActive(true);
        modeselectScreen.SetActive(false);
    }

    public void enterEndless()
    {
        endlessScreen.SetActive(true);
        modeselectScreen.SetActive(false);
    }

    public void showStats()
    {
        // Each call flips the panel, and showMoreStats stays in step with the panel's active
        // state.
        if (!showMoreStats)
        {
            moreStats.SetActive(true);
            showMoreStats = true;
        }
        else
        {
            moreStats.SetActive(false);
            showMoreStats = false;
        }
    }
    public void QuitGame()
    {
        Debug.Log("Quit from menu!");
        Application.Quit();
    }
    public void SaveAndExit()
    {
        // This only writes a log line; nothing is saved here.
        Debug.Log("Saved and exited from options menu!");
    }

    public void DeletePlayerPrefs()
    {
        // Only keys listed in keysToDelete are removed; a stat that is not listed keeps its value,
        // and the rereads below show whatever remains.
        foreach(string s in keysToDelete)
        {
            PlayerPrefs.DeleteKey(s);
        }

        // Deleted keys fall back to 0, so the high score shows 0 and the best time shows 00:00:00.
        hiscoretext.text = PlayerPrefs.GetInt("hiscorePLANE", 0).ToString();
        besttimetext.text = convertToTime(PlayerPrefs.GetInt("besttimePLANE", 0));
        totalbulletsfired.text = PlayerPrefs.GetInt("totalbulletsfired", 0).ToString();
        totalenemieskilled.text = PlayerPrefs.GetInt("totalenemieskilled", 0).ToString();
        totaltimeplayed.text = convertToTime(PlayerPrefs.GetInt("totaltimeplayed", 0));
        totalscoregained.text = PlayerPrefs.GetInt("totalscoregained", 0).ToString();
        totalgamesplayed.text = PlayerPrefs.GetInt("totalgamesplayed", 0).ToString();
        // Writes the deletions to disk now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    string convertToTime(int d)
    {
        // Input is centiseconds. For example, 12345 gives 2 minutes with 345 left, which is 3
        // seconds and 45 centiseconds, so the result is "02:03:45". D2 pads to two digits but does
        // not cap them, so 100 minutes shows three digits.
        int minutes = d / (60 * 100);
        int secondsLeft = d % (60 * 100);
        int seconds = secondsLeft / 100;
        int centiseconds = secondsLeft % 100;
        return minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + centiseconds.ToString("D2");
    }
}
