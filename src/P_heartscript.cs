/*
 * On touching the player, plays the power-up sound, removes the pickup and adds value to the
 * static player health, with no cap applied here.
 */
using UnityEngine;

public class P_heartscript : MonoBehaviour
{
    public int value;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            other.gameObject.GetComponent<heroPlayer>().playPowerupSound();
            Destroy(this.gameObject);
            heroPlayer.playerHealth += value;
        }
    }
}
