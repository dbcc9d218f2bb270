/*
 * Drives the endless-mode HUD. Each frame it reads heroPlayer's static run state and writes the
 * score, time, health, heat and powerup meters, the multiplier and powerup icons, and progress
 * against the best score and time saved in PlayerPrefs. Start loads those records, resets the
 * static "beaten" flags and shows the briefing panel, and Update swaps the briefing for the
 * runtime UI once the game timer reaches 550. All time values are in hundredths of a second,
 * formatted by convertToTime, and the pause menu mirrors the same texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class CanvasScript : MonoBehaviour
{

    public Text scoreText;
    public Text timeText;

    public Text hiscoreText;
    public Text besttimeText;
    public int hiscore;
    public int besttime;

    public Text scoretobeat;
    public Text timetobeat;

    public Image health;
    public Image overheatmeter;
    public Image cooldownmeter;
    public Image speedmeter;
    public Image multipliermeter;
    public Image antioverheatmeter;

    public Image multiplier2;
    public Image multiplier3;
    public Image speed;
    public Image antioverheat;

    /// <summary>
    /// Static, so they outlive this component; they flip to true during a run once its score or
    /// time reaches the stored record.
    /// </summary>
    public static bool hasBeatenHiscore = false;
    public static bool hasBeatenBesttime = false;
    public static float MMtimer;
    public static bool MMison;
    public static Text MMtext;
    public Text orbcounter;
    public Text pause_score;
    public Text pause_time;
    public Text pause_stb;
    public Text pause_ttb;

    public int _scoretobeat;
    public int _timetobeat;

    public Text cheatindicator;
    public GameObject runtimeUI;
    public GameObject briefUI;
    bool briefed;
    public TextMeshProUGUI worldText;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI briefText;
    public Text pauseObjective;

    public MenuOverlay MO;

    void OnEnable()
    {
        MO.emptyMouseText();
    }

    void Start()
    {
        MO.emptyMouseText();

        // Both records default to 0, so on a first run the current score and time count as new
        // records from the start.
        hiscore = PlayerPrefs.GetInt("hiscorePLANE", 0);
        besttime = PlayerPrefs.GetInt("besttimePLANE", 0);

        // Reset here because static fields keep their values from an earlier run.
        hasBeatenBesttime = false;
        hasBeatenHiscore = false;

        // The briefing is shown first; Update swaps it out once.
        runtimeUI.SetActive(false);
        briefUI.SetActive(true);

        pauseObjective.text = "SURVIVE AS LONG AS YOU CAN";


    }

    // Update is called once per frame
    void Update()
    {
        orbcounter.text = heroPlayer.orbs.ToString();
        pause_score.text = heroPlayer.currentscore.ToString();
        pause_time.text = convertToTime(heroPlayer.gameTimer);

        // gameTimer is in hundredths of a second, so 550 is shown as 00:05:50; the briefed flag
        // makes the swap happen only once.
        if (heroPlayer.gameTimer >= 550 && briefed == false)
        {
            runtimeUI.SetActive(true);
            briefUI.SetActive(false);
            briefed = true;
        }

        health.fillAmount = heroPlayer.playerHealth / heroPlayer.maxHealth;

        overheatmeter.fillAmount = heroPlayer.overheatValue / heroPlayer.overheatLimit;
        // The divisors set the value at which each bar reads full: 650 timer units for cooldown, 7
        // for the multiplier, 10 for speed and 5 for high energy.
        cooldownmeter.fillAmount = heroPlayer.overheatTimer / 650f;

        multipliermeter.fillAmount = heroPlayer.P_multipliertimer / 7;
        speedmeter.fillAmount = heroPlayer.P_speedtimer / 10;
        antioverheatmeter.fillAmount = heroPlayer.P_highenergy / 5;


        // Only multipliers 2 and 3 have icons; any other value hides both.
        if (heroPlayer.scoreMultiplier == 2)
        {
            multiplier2.enabled = true;
            multiplier3.enabled = false;
        }
        else if (heroPlayer.scoreMultiplier == 3)
        {
            multiplier2.enabled = false;
            multiplier3.enabled = true;
        }
        else
        {
            multiplier2.enabled = false;
            multiplier3.enabled = false;
        }

        if (heroPlayer.P_highenergy > 0)
        {
            antioverheat.enabled = true;
        }
        else
        {
            antioverheat.enabled = false;
        }

        if (heroPlayer.P_speedtimer > 0)
        {
            speed.enabled = true;
        }
        else
        {
            speed.enabled = false;
        }

        timeText.text = convertToTime(heroPlayer.gameTimer);
        scoreText.text = heroPlayer.currentscore.ToString();
        // These differences go negative once a record is passed, but they are only shown in the
        // branches taken while the record still stands.
        _scoretobeat = hiscore - heroPlayer.currentscore;
        _timetobeat = besttime - heroPlayer.gameTimer;

        //update sidebar information
        //hi-score display

        if (heroPlayer.currentscore >= hiscore)
        {
            // Also reached on a tie, so matching the old score already counts as a new high score.
            hiscoreText.text = heroPlayer.currentscore.ToString();
            scoretobeat.text = "NEW HIGH SCORE!";

            if (hasBeatenHiscore == false)
            {
                hasBeatenHiscore = true;
            }


        }
        else
        {
            hiscoreText.text = hiscore.ToString();
            scoretobeat.text = "SCORE " + _scoretobeat.ToString() + " MORE TO BEAT HI-SCORE";

        }

        //besttime display

        if (heroPlayer.gameTimer >= besttime)
        {
            // The same rule applies to time: reaching the best time exactly counts as a new best.
            besttimeText.text = convertToTime(heroPlayer.gameTimer);

            timetobeat.text = "NEW BEST TIME!";
            if (hasBeatenBesttime == false)
            {
                hasBeatenBesttime = true;
            }


        }
        else
        {
            besttimeText.text = convertToTime(besttime);
            timetobeat.text = "SURVIVE " + convertToTime(_timetobeat) + " LONGER TO BEAT BEST TIME";

        }

        // The pause menu copies whatever text this frame produced, so both views always agree.
        pause_ttb.text = timetobeat.text;
        pause_stb.text = scoretobeat.text;

    }

    private string convertToTime(int time)
    {
        // Example: 12345 gives 2 minutes, a remainder of 345, 3 seconds and 45 centiseconds, shown
        // as "02:03:45"; past 99 minutes the minutes field widens to three digits.
        int minutes = time / 6000;
        int secondsLeft = time % 6000;
        int seconds = secondsLeft / 100;
        int centiseconds = secondsLeft % 100;

        return minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + centiseconds.ToString("D2");
    }


}
