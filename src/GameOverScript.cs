/*
 * Fills the game-over texts with the player's final score and a formatted run time, all read from
 * static heroPlayer fields at Start.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScript : MonoBehaviour
{
    public Text gameoverscore;
    public Text gameovertime;
    public Text gameoverTitle;

    // Start is called before the first frame update
    void Start()
    {
        gameoverscore.text = heroPlayer.currentscore.ToString();
        gameovertime.text = convertToTime(heroPlayer.gameTimer);
    }

    /// <summary>
    /// d is in hundredths of a second, with 6000 to a minute: 12345 gives 2 minutes, 3 seconds and
    /// 45, shown as 02:03:45, and minutes above 99 show more digits.
    /// </summary>
    string convertToTime(int d){
        int minutes = d / 6000;
        int secondsLeft = d % 6000;
        int seconds = secondsLeft / 100;
        int centiseconds = secondsLeft % 100;
        StringBuilder s = new StringBuilder();
        s.Append(minutes.ToString("D2"));
        s.Append(":");
        s.Append(seconds.ToString("D2"));
        s.Append(":");
        s.Append(centiseconds.ToString("D2"));

        return s.ToString();
    }
}
