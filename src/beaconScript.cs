/*
 * Runs a detonator beacon that the player charges by shooting it. Bullets add weaponLevel energy
 * and missiles add four times that. Once energyCount reaches totalEnergy, Update grows the
 * shockwave radius toward 200 and zeroes the health of every BasicEnemyLogic inside it on
 * layertoKill, and each enemy's own Update turns that into death() with score and drops. When the
 * radius hits 200, it plays the detonation sound, shows a popup, resets its values and disables
 * itself, after which hits add no more charge.
 */
using UnityEngine;
using UnityEngine.UI;

public class beaconScript : MonoBehaviour
{
    public int energyCount;
    public LayerMask layertoKill;
    public float explosionRadius;
    public float elapsedTime;
    public Image energyBar;
    public int totalEnergy;
    public Image shockwave;
    public bool disabled;
    public Text helptext;
    public AudioClip chargeSound;
    public AudioClip detonateSound;
    public Text label;
    public GameObject[] textures;

    private void Start()
    {
        if(heroPlayer.showDeviceHelp == false)
        {
            helptext.text = "";
        }

        // Starts with a random charge from 0 up to just under 90% of the total: with totalEnergy
        // 100, 0 to 89.
        energyCount = Random.Range(0, (int)(totalEnergy * 0.9));
    }

    // Update is called once per frame
    void Update()
    {

        if (energyCount >= totalEnergy) //increase blast radius once finished
        {
            elapsedTime += Time.deltaTime;

            // t rises from 0 and reaches 1 after 10 seconds; lerping from the current radius each
            // frame makes the growth fast at first and then easing toward 200.
            float percentComplete = elapsedTime / 10;
            explosionRadius = Mathf.Lerp(explosionRadius, 200, percentComplete);
        }


        shockwave.transform.localScale = new Vector3(explosionRadius, explosionRadius, explosionRadius);


        // An exact equality check, so detonation waits until Lerp returns 200 itself.
        if (explosionRadius == 200)
        {
            AudioSource.PlayClipAtPoint(detonateSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));
            heroPlayer script = GameObject.FindGameObjectWithTag("player").GetComponent<heroPlayer>();
            script.MMtxt.fontSize = 10;
            script.MMfadeout("DETONATOR");
            // Zeroing the energy stops further growth, and a radius of 0 stops the overlap below
            // from catching enemies.
            energyCount = 0;
            elapsedTime = 0;
            explosionRadius = 0f;
            disableDetonator();
        }


        foreach (Collider2D enemy in Physics2D.OverlapCircleAll(transform.position, explosionRadius, layertoKill))
        {
            BasicEnemyLogic Edestroy = enemy.GetComponent<BasicEnemyLogic>();

            if (Edestroy)
            {
                // Enemies are not killed here; setting health to 0 lets their own Update run
                // death().
                Edestroy.health = 0;
            }
        }

        // The float cast avoids integer division, which would keep the bar at 0 until the beacon
        // was full.
        energyBar.fillAmount = (float)energyCount / totalEnergy;

    }
    void OnCollisionEnter2D(Collision2D other)
    {
        // Once disabled, projectiles that hit the beacon are neither counted nor destroyed.
        if (disabled == false)
        {
            if (other.gameObject.CompareTag("bullet"))
            {
                energyCount += heroPlayer.weaponLevel;
                Destroy(other.gameObject);
                helptext.text = "";
                AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f) * 0.2f);
            }
            if (other.gameObject.CompareTag("missile"))
            {
                // A missile adds four times a bullet's charge and plays the charge sound at full
                // volume instead of 20%.
                energyCount += heroPlayer.weaponLevel * 4;
                Destroy(other.gameObject);
                helptext.text = "";
                AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));
            }
        }

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }


    public void disableDetonator()
    {
        disabled = true;
        foreach (GameObject beaconSprite in textures)
        {
            beaconSprite.GetComponent<SpriteRenderer>().color = Color.grey;
        }
        label.text = "USED DETONATOR";
    }




}
