/*
 * A bullet fired by the turret. It flies along its up axis and vanishes when its lifetime
 * countdown reaches zero. Entering any trigger destroys it, and if the trigger is tagged "enemy"
 * it first takes one health from that object's BasicEnemyLogic. A solid collision instead spawns
 * an explosion before it is destroyed.
 */
using UnityEngine;

public class turretbulletscript : MonoBehaviour
{
    public float lifetime = 3f;
    public Rigidbody2D rb;
    public float speed;
    public GameObject bulletExplosion;

    // Start is called before the first frame update
    private void Start()
    {
        InvokeRepeating("decreaseLife", 0, 1f);
    }

    private void decreaseLife()
    {
        lifetime--;
    }

    // Update is called once per frame
    private void Update()
    {
        rb.velocity = transform.up * speed;
        if (lifetime == 0)
        {
            // Running out of lifetime removes the bullet with no explosion, unlike the collision
            // path.
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("enemy"))
        {
            other.GetComponent<BasicEnemyLogic>().health -= 1;
        }
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // The explosion prefab is coloured from this bullet before it is cloned, so the clone
        // carries that colour.
        bulletExplosion.GetComponent<EnemyExplosion>().inheritFromEnemyBullet(gameObject);
        Instantiate(bulletExplosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
