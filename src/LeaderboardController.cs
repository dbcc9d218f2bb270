/*
 * Wraps the LootLocker SDK for the leaderboard feature: it starts a guest session, renames the
 * player, uploads the locally saved high score and best time, and fetches a board to fill two Text
 * columns. Each public method starts a coroutine that makes the SDK call and waits until the
 * callback sets a local flag; the callback reports failures through MO's corner text. The player
 * name always comes from the static LeaderboardsScreenScript.playerName. The leaderboards button
 * becomes interactable only after the guest session succeeds. Times are integer hundredths of a
 * second, formatted by convertToTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LootLocker.Requests;

using TMPro;

public class LeaderboardController : MonoBehaviour
{
    public Button leaderboardsButton;
    public Text LeaderboardNames;
    public Text LeaderboardScores;
    public LeaderboardsScreenScript LBSS;
    public MenuOverlay MO;
    public Button[] buttonsToEnable;

    /// <summary>
    /// Passed to GetScoreList as the number of entries to fetch, starting from offset 0.
    /// </summary>
    public int numberOfHighscoresShown = 20;
    /// <summary>
    /// Board IDs for score and time; LeaderboardsScreenScript.refreshLB chooses one of them based
    /// on its isScore flag.
    /// </summary>
    public int scoreboardID;
    public int timeboardID;

    /// <summary>
    /// While false, RefreshLeaderboard fills the name and score columns; when true, both columns
    /// are set to empty strings.
    /// </summary>
    private bool showClosest;
    public GameObject cam;
    public AudioClip[] clicksounds;


    public void startSession()
    {
        StartCoroutine(startSesh());
    }
    /// <summary>
    /// On success, saves the static playerName under "playername" and asks LBSS to refresh the
    /// board; on failure, shows a corner error.
    /// </summary>
    public void setPlayerName(string name)
    {
        StartCoroutine(setPlayerNameCoroutine());
        IEnumerator setPlayerNameCoroutine()
        {
            bool doneSetName = false;
            LootLockerSDKManager.SetPlayerName(name, (response) =>
            {
                if (response.success)
                {
                    PlayerPrefs.SetString("playername", LeaderboardsScreenScript.playerName);
                    print("Successfully changed player name!");
                    LBSS.refreshLB();
                    doneSetName = true;
                }
                else
                {
                    ErrorMessage("There was an error with\nchanging your player name.\nTry checking your internet\nconnection and refresh.");
                    print("Unable to change player name.");
                    doneSetName = true;
                }
            });
            // Both callback branches set the flag, so the coroutine ends whether the rename
            // succeeds or fails.
            yield return new WaitWhile(() => doneSetName == false);
        }
    }
    
    public void submitAllScores()
    {
        StartCoroutine(submitAll());
        // The flag is set as soon as submitScore returns, so this wait finishes at once; the
        // uploads continue in submitScore's own coroutine.
        IEnumerator submitAll()
        {
            bool doneSubmitting = false;
            submitScore(scoreboardID, timeboardID);
            doneSubmitting = true;
            yield return new WaitWhile(() => doneSubmitting == false);
        }
    }
    
    public void RefreshLeaderboard(int LID, bool isScore)
    {
        // Placeholder text stays until the callback overwrites both columns, or stays put if the
        // request fails.
        LeaderboardNames.text = "LOADING...";
        LeaderboardScores.text = "PLEASE WAIT...";
        // Both strings are captured by the callback closure, which appends one line per fetched
        // entry.
        string scores = "";
        string names = "";
        StartCoroutine(refreshLeaderboardCoroutine());
        IEnumerator refreshLeaderboardCoroutine()
        {
            bool doneRefreshing = false;
            LootLockerSDKManager.GetScoreList(LID, numberOfHighscoresShown, 0, (response) =>
            {
                if (response.success)
                {
                    LootLockerLeaderboardMember[] members = response.items;
                    if (showClosest == false)
                    {
                        // Stays 0 when the player's name is not among the fetched entries, so the
                        // extra row then reads "0. [ME]" with 0 or "00:00:00".
                        int rank = 0;
                        int score = 0;
                        for (int i = 0; i < members.Length; i++)
                        {
                            names += members[i].rank + ". " + members[i].player.name + "\n";
                            if (isScore)
                            {
                                scores += members[i].score + "\n";
                            }
                            else
                            {
                                scores += convertToTime(members[i].score) + "\n";
                            }
                            // The player's own row is found by comparing names as strings, not by
                            // player ID.
                            if (members[i].player.name == LeaderboardsScreenScript.playerName)
                            {
                                rank = members[i].rank;
                                score = members[i].score;
                            }
                        }
                        // A blank line separates the fetched list from the player's own rank and
                        // value, which is appended at the end.
                        if (isScore)
                        {
                            names += string.Format("\n{0}. [ME]", rank);
                            scores += string.Format("\n{0}", score);
                        }
                        else
                        {
                            names += string.Format("\n{0}. [ME]", rank);
                            scores += "\n" + convertToTime(score);
                        }
                    }
                    // The buttons are re-enabled only after a successful fetch.
                    foreach (Button button in buttonsToEnable)
                    {
                        button.interactable = true;
                    }
                    print("successfully retreived highscores");
                    LeaderboardNames.text = names;
                    LeaderboardScores.text = scores;
                    doneRefreshing = true;
                }
                else
                {
                    ErrorMessage("There was an error in\nrefreshing the leaderboard.\nTry checking your internet\nconnection and refresh.");
                    print("Unable to refresh leaderboard.");
                    doneRefreshing = true;
                }
            });
            yield return new WaitWhile(() => doneRefreshing == false);
        }
    }
    
    /// <summary>
    /// Starts two independent uploads, reading the "hiscorePLANE" and "besttimePLANE" keys (0 when
    /// the key is missing). The coroutine waits until both callbacks have run; each flag is set on
    /// failure as well, so one failed upload does not stall the other.
    /// </summary>
    public void submitScore(int scoreLID, int timeLID)
    {
        StartCoroutine(submitHighscoreCoroutine());
        IEnumerator submitHighscoreCoroutine()
        {
            bool scoreUploaded = false;
            bool timeUploaded = false;
            LootLockerSDKManager.SubmitScore(LeaderboardsScreenScript.playerName, PlayerPrefs.GetInt("hiscore" + "PLANE", 0), scoreLID, (response) =>
            {
                if (response.success)
                {
                    print(string.Format("score successfully submitted: {0}", PlayerPrefs.GetInt("hiscore" + "PLANE", 0)));
                    scoreUploaded = true;
                }
                else
                {
                    print("score submit failed!");
                    scoreUploaded = true;
                }
            });
            LootLockerSDKManager.SubmitScore(LeaderboardsScreenScript.playerName, PlayerPrefs.GetInt("besttime" + "PLANE", 0), timeLID, (response) =>
            {
                if (response.success)
                {
                    print(string.Format("time successfully submitted: {0}", convertToTime(PlayerPrefs.GetInt("besttime" + "PLANE", 0))));
                    timeUploaded = true;
                }
                else
                {
                    print("time submit failed!");
                    timeUploaded = true;
                }
            });
            yield return new WaitWhile(() => scoreUploaded == false || timeUploaded == false);
        }
    }
    
    /// <summary>
    /// d is in hundredths of a second. For example, 12345 gives 2 minutes and a remainder of 345,
    /// which is 3 seconds and 45, so the result is "02:03:45". D2 pads each part to two digits;
    /// minutes above 99 print with more digits.
    /// </summary>
    private string convertToTime(int d)
    {
        int minutes = d / 6000;
        int secondsLeft = d % 6000;
        int seconds = secondsLeft / 100;
        int centiseconds = secondsLeft % 100;
        return minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + centiseconds.ToString("D2");
    }

    public void ErrorMessage(string errorText)
    {
        // Shows the error in a translucent dark red, with 5f as the duration argument.
        MO.setCornerText(errorText, new Color32(161, 0, 0, 94), 5f);
    }

    public void playSound()
    {
        // Random.Range with int bounds excludes the maximum, so any clip index can be chosen. The
        // sound plays at the camera position at volume 0.3.
        AudioSource.PlayClipAtPoint(clicksounds[UnityEngine.Random.Range(0, clicksounds.Length)], cam.transform.position, 0.3f);
    }

    /// <summary>
    /// Runs the guest login that startSession triggers. Only on success does the leaderboards
    /// button become usable and a green confirmation appear.
    /// </summary>
    IEnumerator startSesh()
    {
        bool doneLogin = false;
        LootLockerSDKManager.StartGuestSession((response) =>
        {
            if (response.success)
            {
                MO.setCornerText("Leaderboards sucessfully loaded!", new Color32(145, 255, 117, 94), 1f);
                print("lootlocker start success!");
                leaderboardsButton.interactable = true;
                doneLogin = true;
            }
            else
            {
                ErrorMessage("There seems to be an error in\naccessing the online server.\nTry checking your internet\nconnection and refresh.");
                print("lootlocker start failed!");
                doneLogin = true;
            }
        });
        yield return new WaitWhile(() => doneLogin == false);
    }
}
