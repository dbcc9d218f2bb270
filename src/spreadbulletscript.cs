/*
 * A bullet that flies along its own up axis, so the rotation it is spawned with sets its
 * direction. Its lifetime counts down by one each second, and it explodes at zero or on touching
 * the player, an obstacle, a shield or a tagged device, costing the player one health on a player
 * hit. inheritFromEnemy takes its colour from whichever of the two shooter scripts the enemy
 * carries.
 */
using UnityEngine;

public class spreadbulletscript : MonoBehaviour
{
    public float lifetime = 3f;
    public Rigidbody2D rb;
    public float speed;
    public GameObject explosion;

    // Start is called before the first frame update
    private void Start()
    {
        // The first decrease is immediate, so the default lifetime of 3 ends after about 2
        // seconds.
        InvokeRepeating("decreaseLife", 0, 1f);
    }

    private void decreaseLife()
    {
        lifetime--;
    }

    // Update is called once per frame
    private void Update()
    {
        // Velocity is set again every frame from the current up axis and speed, so speed stays
        // constant along the spawn direction.
        rb.velocity = transform.up * speed;
        if (lifetime == 0)
        {
            Destroyed();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            Destroyed();
            heroPlayer.playerHealth--;
            other.gameObject.GetComponent<heroPlayer>().damage();
        }
        else if (other.gameObject.CompareTag("obstacle") || other.gameObject.CompareTag("shield"))
        {
            Destroyed();
        }
        else if (other.gameObject.CompareTag("beacon") || other.gameObject.CompareTag("turret") || other.gameObject.CompareTag("dispenser") || other.gameObject.CompareTag("detonator"))
        {
            Destroyed();
        }
    }

    public void Destroyed()
    {
        explosion.GetComponent<EnemyExplosion>().inheritFromEnemyBullet(gameObject);
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    public void inheritFromEnemy(GameObject enemy)
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        // An enemy without Spread1Script gets null from GetComponent, reading initialCol on it
        // throws, and the catch falls back to Shooter1_script.
        try
        {
            spr.color = enemy.GetComponent<Spread1Script>().initialCol;
        }
        catch
        {
            spr.color = enemy.GetComponent<Shooter1_script>().initialCol;
        }
    }
}
