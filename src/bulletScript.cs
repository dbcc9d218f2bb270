/*
 * Handles the player's bullet. On Start it pushes itself forward with an impulse that grows with
 * bulletspeed, takes its power from the weapon level (or 10 with higherPower), and picks its
 * colour from that power. Its lifetime drops by one each second and it destroys itself at zero.
 * Any collision destroys it and spawns a hit explosion.
 */
using UnityEngine;

public class bulletScript : MonoBehaviour
{
    public float lifetime = 1;
    public int power;
    public Color blue;
    public Color orange;
    public Color pink;
    public Color purple;
    public Color ultra;
    public GameObject player;
    public int bulletforce;
    public GameObject bulletExplosion;

    void Start()
    {
        // Force is 150 plus 75 per speed level: bulletspeed 2 gives 300.
        bulletforce = 150 + (heroPlayer.bulletspeed * 75);

        gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * bulletforce, ForceMode2D.Impulse);
        // The first decrement is scheduled with no delay, then one follows every second.
        InvokeRepeating("decreaseLife", 0, 1.0f);

        SpriteRenderer bulletrend = gameObject.GetComponent<SpriteRenderer>();

        if (heroPlayer.higherPower)
        {
            // Power 10 falls to the default case and uses the ultra colour.
            power = 10;
        }
        else
        {
            power = heroPlayer.weaponLevel;
        }

        // Power also sets the damage dealt to enemies; colours cover levels 1–4, and every other
        // value uses ultra.
        switch (power)
        {
            case 1:
                bulletrend.color = blue;
                break;
            case 2:
                bulletrend.color = orange;
                break;
            case 3:
                bulletrend.color = pink;
                break;
            case 4:
                bulletrend.color = purple;

                break;
            default:
                bulletrend.color = ultra;

                break;
        }



    }

    void decreaseLife()
    {
        lifetime = lifetime - 1f;
    }
    void Update()
    {
        // Only whole-number steps reach 0 here, so lifetime has to start as a whole number.
        if (lifetime == 0)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Destroy(gameObject);
        // Destroy is deferred, so the explosion still spawns at this bullet's position.
        Instantiate(bulletExplosion, gameObject.transform.position, (transform.rotation));
    }
}
