/*
 * An enemy bullet aimed once, when it starts, at where the player is at that moment, then pushed
 * in that fixed direction at speed every frame. Lifetime counts down by one each second. The
 * bullet explodes when it reaches zero, or when it touches the player, an obstacle, a shield or
 * one of the tagged devices. Hitting the player also lowers heroPlayer.playerHealth and calls
 * damage on the player.
 */
using UnityEngine;

public class shooterbulletscrpt : MonoBehaviour
{
    public float lifetime;
    private GameObject player;
    public Rigidbody2D rb;
    private Vector2 direction;
    public float speed;
    public GameObject explosion;

    // Start is called before the first frame update
    private void Start()
    {
        // With no initial delay the first decrease happens at once, so a lifetime of 3 reaches 0
        // after about 2 seconds.
        InvokeRepeating("decreaseLife", 0, 1f);
        player = GameObject.FindGameObjectWithTag("player");
        direction = (player.transform.position - transform.position).normalized;
    }

    private void decreaseLife()
    {
        lifetime--;
    }

    // Update is called once per frame
    private void Update()
    {
        rb.velocity = direction * speed;
        // Lifetime falls in whole steps, so a whole-number starting value lands exactly on zero.
        if (lifetime == 0)
        {
            Destroyed();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            explosion.GetComponent<EnemyExplosion>().inheritFromEnemyBullet(gameObject);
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
        // The enemy must carry a Shooter1_script; its initialCol is copied onto this object's
        // sprite.
        GetComponent<SpriteRenderer>().color = enemy.GetComponent<Shooter1_script>().initialCol;
    }
}
