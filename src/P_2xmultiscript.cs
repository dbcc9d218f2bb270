/*
 * Score-multiplier pickup: it rolls and displays a multiplier when it spawns. On touching the
 * player it plays the power-up sound, sets the player's multiplier to that value with a 7-second
 * timer and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class P_2xmultiscript : MonoBehaviour
{
    public int value;
    public Text valueText;

    public Color orange;
    public Color red;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes its top value, so value is 2 or 3.
        value = Random.Range(2, 4);
        valueText.text = value.ToString() + "x";

        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            other.gameObject.GetComponent<heroPlayer>().playPowerupSound();
            heroPlayer.P_multipliertimer = 7;
            heroPlayer.scoreMultiplier = value;
            Destroy(this.gameObject);
        }
    }
}
