/*
 * A rotating enemy that fires a full ring of bullets while the player is within sightDistance.
 * Update spins it about z every frame. Only while the player is in range does it add time toward
 * fireRate, so the shot timer pauses while the player is away. Shoot flashes the child light,
 * plays one sound and spawns spreadValue bullets spaced evenly from the current rotation, so the
 * ring turns along with the enemy between volleys.
 */
using UnityEngine;

public class Spread1Script : MonoBehaviour
{
    private Transform player;
    public GameObject enemyBullet;
    public float sightDistance = 20f;
    public SpriteRenderer rend;
    public LayerMask playerLayer;
    private float distanceFromPlayer;
    public float fireRate;
    public float rotationSpeed;
    public int spreadValue;
    private float elapsed;
    public Color initialCol;
    public AudioClip shootSound;
    private lightFlashScript lightFlash;

    private void Start()
    {
        lightFlash = GetComponentInChildren<lightFlashScript>();
        initialCol = gameObject.GetComponent<SpriteRenderer>().color;
        player = GameObject.FindGameObjectWithTag("player").transform;
    }

    // Update is called once per frame
    private void Update()
    {
        // The negative sign turns it clockwise at rotationSpeed degrees per second.
        transform.Rotate(0, 0, -rotationSpeed * Time.deltaTime);

        distanceFromPlayer = Vector2.Distance(player.transform.position, transform.position);
        if (distanceFromPlayer <= sightDistance)
        {
            if (!heroPlayer.gameIsOver)
            {
                elapsed += Time.deltaTime;
                if (elapsed >= fireRate)
                {
                    // The remainder carries any overshoot into the next period, so volleys don't
                    // drift later frame by frame.
                    elapsed = elapsed % fireRate;
                    Shoot();
                }
            }
        }
    }

    private void Shoot()
    {
        lightFlash.Flash();
        AudioSource.PlayClipAtPoint(shootSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 0.5f));

        for (int i = 1; i <= spreadValue; i++)
        {
            // 360 / 7 gives about 51.4, so 7 bullets are spaced evenly round the ring. A
            // spreadValue of 0 skips the loop.
            float spreadAngleBetween = 360f / spreadValue;

            enemyBullet.GetComponent<spreadbulletscript>().inheritFromEnemy(gameObject);
            // With i = 1 the offset is 0, so the first bullet follows the enemy's current facing
            // and each later one is turned a further spreadAngleBetween degrees.
            Instantiate(enemyBullet, transform.position, transform.rotation * Quaternion.Euler(0, 0, 0 + ((i - 1) * spreadAngleBetween)));
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.grey;
        Gizmos.DrawWireSphere(transform.position, sightDistance);
    }
}
