/*
 * A turret that each frame finds the nearest collider on the target layers within radius, turns
 * turretHead toward it, and fires turretBullet from shootPoint at most once every fireRate seconds
 * while it has charge. Each shot costs one charge. Charge is added when objects tagged "bullet" or
 * "missile" collide with the turret, scaled by the player's weaponLevel, and it shows on a fill
 * bar out of 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurretScript : MonoBehaviour
{
    public float radius;
    public LayerMask target;
    private Transform shortestTarget;
    private Transform xmin;

    private Vector2 lookdir;
    private float lookAngle;
    public GameObject turretHead;
    public GameObject shootPoint;
    public float charge;
    public Image chargebar;

    public GameObject turretBullet;
    public float fireRate;
    public float nextFire;
    public AudioClip shootSound;
    public AudioClip chargeSound;

    public Text helpText;

    private void Start()
    {
        if (!heroPlayer.showDeviceHelp)
        {
            helpText.text = "";
        }
        // The int overload excludes its upper bound, so the starting charge is a whole number from
        // 0 to 49.
        charge = Random.Range(0, 50);
    }

    private void Update()
    {
        Collider2D[] targetsInRange = Physics2D.OverlapCircleAll(transform.position, radius, target);

        if (targetsInRange.Length != 0)
        {
            // Starting at Infinity makes the first collider checked always become the nearest.
            float min = Mathf.Infinity;
            foreach (Collider2D t in targetsInRange)
            {
                float distance = Vector3.Distance(t.transform.position, transform.position);
                if (distance < min)
                {
                    xmin = t.transform;
                    min = distance;
                }
            }
            shortestTarget = xmin;

            Debug.DrawLine(transform.position, shortestTarget.position, Color.cyan);

            lookdir = (transform.position - xmin.position);
            lookAngle = Mathf.Atan2(lookdir.y, lookdir.x) * Mathf.Rad2Deg - 90;
            turretHead.transform.rotation = Quaternion.Euler(0, 0, lookAngle);

            // nextFire only moves forward when a shot is fired, so an empty turret fires on the
            // first frame after it gains charge.
            if (Time.time > nextFire)
            {
                if (charge > 0)
                {
                    nextFire = Time.time + fireRate;
                    Instantiate(turretBullet, shootPoint.transform.position, shootPoint.transform.rotation);
                    AudioSource.PlayClipAtPoint(shootSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1));
                    charge -= 1;
                }
            }
        }
        else
        {
            shortestTarget = null;
        }

        // Charge above 100 is cut back before it is shown, so the bar never passes full; a charge
        // of 37 shows as 0.37.
        if (charge >= 100)
        {
            charge = 100;
        }
        chargebar.fillAmount = charge / 100;
        if (charge <= 0)
        {
            charge = 0;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("bullet"))
        {
            helpText.text = "";
            // A bullet adds weaponLevel and plays the sound at 20% volume, while a missile adds
            // four times weaponLevel at full volume.
            charge += heroPlayer.weaponLevel;
            Destroy(other.gameObject);
            AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f) * 0.2f);
        }
        if (other.gameObject.CompareTag("missile"))
        {
            helpText.text = "";
            charge += heroPlayer.weaponLevel * 4;
            Destroy(other.gameObject);
            AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
