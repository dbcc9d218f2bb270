/*
 * On touching the player, marks a shield as present, plays the power-up sound, spawns the shield
 * prefab where the pickup was and removes the pickup.
 */
using UnityEngine;

public class P_shieldpowerup : MonoBehaviour
{
    public GameObject shield;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            heroPlayer.shieldInScene = true;
            other.gameObject.GetComponent<heroPlayer>().playPowerupSound();
            GameObject shieldTemp = Instantiate(shield, transform.position + new Vector3(0,0,4), Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
