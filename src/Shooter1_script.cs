/*
 * An enemy that fires at the player on a fixed period while the game is running. Update adds up
 * frame time, and each time the total reaches firepower it records the distance to the player and
 * calls Shoot, either at once or after a random delay of up to one second. Shoot only fires when
 * that recorded distance is within enemySight. It flashes the child light and sends either a fan
 * of spread bullets or one aimed bullet. Each bullet prefab is first given this enemy's starting
 * sprite colour, so the clones made from it carry that colour.
 */
using UnityEngine;

public class Shooter1_script : MonoBehaviour
{
    private Transform player;
    public GameObject enemyBullet;
    public float enemySight = 20f;
    public SpriteRenderer rend;
    public LayerMask playerLayer;
    public float distanceFromPlayer;
    private float elapsed;
    public float firepower;
    // for time between rounds
    public bool shooter2;
    public GameObject spreadbullet;
    public int spreadLevel;
    public float spreadAngle;
    public AudioClip shootSound;
    public Color initialCol;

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
        if (!heroPlayer.gameIsOver)
        {
            elapsed += Time.deltaTime;
            if (elapsed >= firepower)
            {
                // The remainder keeps any overshoot: with firepower 2 and elapsed 2.1, the next
                // shot comes 1.9 seconds later.
                elapsed = elapsed % firepower;

                // The distance is taken here and not in Shoot, so a delayed Shoot checks range
                // against where the player was when the period ran out.
                distanceFromPlayer = Vector2.Distance(player.transform.position, transform.position);
                if (shooter2)
                {
                    Shoot();
                }
                else
                {
                    Invoke("Shoot", Random.Range(0f, 1f));
                }
            }
        }
    }

    private void Shoot()
    {
        if (distanceFromPlayer <= enemySight)
        {
            lightFlash.Flash();
            if (spreadLevel > 1)
            {
                // This divides by spreadLevel + 2 while the loop fires spreadLevel + 1 bullets.
                // With spreadAngle 60 and spreadLevel 2 the step is 15, and the bullets leave at
                // 30 - 15 = 15, 0 and -15 degrees from the enemy's rotation, centred on it.
                var spreadAngleBetween = spreadAngle / (spreadLevel + 2);

                spreadbullet.GetComponent<spreadbulletscript>().inheritFromEnemy(gameObject);


                for (int i = 1; i <= spreadLevel + 1; i++)
                {
                    // The sound plays once for each bullet in the fan, at the volume stored under
                    // "sfxvolume" (0.5 if none is stored).
                    AudioSource.PlayClipAtPoint(shootSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 0.5f));
                    Instantiate(spreadbullet, transform.position, transform.rotation * Quaternion.Euler(0, 0, spreadAngle / 2) * Quaternion.Euler(0, 0, (spreadAngleBetween) * -i));
                }
            }
            else
            {
                AudioSource.PlayClipAtPoint(shootSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 0.5f));
                enemyBullet.GetComponent<shooterbulletscrpt>().inheritFromEnemy(gameObject);
                // The single bullet spawns unrotated, because its own script aims it at the player
                // when it starts.
                Instantiate(enemyBullet, transform.position, Quaternion.identity);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.grey;
        Gizmos.DrawWireSphere(transform.position, enemySight);
    }
}
