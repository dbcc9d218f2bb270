/*
 * On touching the player, plays the power-up sound, removes the pickup and sets the player's speed
 * timer to 10 seconds, restarting it if it is already running.
 */
using UnityEngine;

public class P_speedscript : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            other.gameObject.GetComponent<heroPlayer>().playPowerupSound();
            Destroy(this.gameObject);
            heroPlayer.P_speedtimer = 10f;
        }
    }
}
