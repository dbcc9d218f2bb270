/*
 * On touching the player, plays the power-up sound, removes the pickup, sets the player's
 * high-energy timer to this pickup's time and zeroes its overheat timer.
 */
using UnityEngine;

public class P_antioverscript : MonoBehaviour
{
    public float time;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            other.gameObject.GetComponent<heroPlayer>().playPowerupSound();
            Destroy(this.gameObject);
            heroPlayer.P_highenergy = time;
            heroPlayer.overheatTimer = 0f;
        }
    }
}
