/*
 * Heals the player from a charge meter while they stand within the radius, and is recharged by
 * player bullets and missiles that hit it. Update measures the distance, calls Heal, and shows the
 * charge on an energy bar. Heal spends the charge in timed steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthDispenserScript : MonoBehaviour
{
    public float distanceFromPlayer;
    public Transform player;
    public Image energybar;
    public float radius;
    public int healMeter;
    public int maxChargeValue;
    public Text helptext;
    public AudioClip chargeSound;
    public AudioClip healSound;

    // Start is called before the first frame update
    void Start()
    {
        if (!heroPlayer.showDeviceHelp){
            helptext.text = "";
        }
        player = GameObject.FindGameObjectWithTag("player").transform;
        // Starts partly charged: the int Random.Range gives 0 to 49.
        healMeter = Random.Range(0, 50);

    }

    // Update is called once per frame
    void Update()
    {       

        distanceFromPlayer = Vector2.Distance(player.transform.position, transform.position);

        // Healing needs charge left and player health below 10.
        if (distanceFromPlayer <= radius && !heroPlayer.gameIsOver && healMeter > 0 && heroPlayer.playerHealth < 10f)
        {
            Heal();
        }
        // The bar shows charge out of 100, so a charge of 40 fills it to 0.4. Clamping runs after
        // this, so a value above 100 can show for one frame.
        energybar.fillAmount = (float)healMeter / 100;
        
        if (healMeter < 0)
        {
            healMeter = 0;
            return;
        }else if(healMeter > 100)
        {
            healMeter = 100;
        }

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "bullet")
        {
            // A bullet adds the weapon level and a missile adds four times that, so a missile at
            // level 3 adds 12.
            healMeter += heroPlayer.weaponLevel;
            Destroy(other.gameObject);
            helptext.text = "";

            // Bullet hits play the charge sound at a fifth of the saved sfx volume, and missile
            // hits play it at full volume.
            AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f) * 0.2f);


        }
        if (other.gameObject.tag == "missile")
        {
            healMeter += (heroPlayer.weaponLevel * 4);
            Destroy(other.gameObject);
            helptext.text = "";

            AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
    float elapsed = 0f;
    public float healRate;
    /// <summary>
    /// Collects frame time and, every healRate seconds, adds 0.075 health and removes 3 charge.
    /// </summary>
    void Heal()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= healRate) {
            // The remainder is kept, so over several frames the ticks stay close to one per
            // healRate.
            elapsed %= healRate;
            heroPlayer.playerHealth += .075f;
            healMeter -= 3;

            AudioSource.PlayClipAtPoint(healSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));

        }

    }
}
