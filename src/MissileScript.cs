/*
 * Launches a spinning missile whose speed, damage and color come from the player's static upgrade
 * values. It counts its lifetime down once per second and explodes when that runs out or when it
 * hits anything other than a bullet or missile. The explosion plays a sound, spawns the
 * MissileExplosion effect, then pushes and damages each collider on layertohit inside a radius set
 * by the player's blastLevel. Damage falls off linearly to zero at the edge of that radius.
 */
using UnityEngine;

public class MissileScript : MonoBehaviour
{
    float missileForce;
    public float rotationSpeed;
    public float lifetime = 5;

    public Color blue;
    public Color orange;
    public Color pink;
    public Color purple;
    public Color ultra;

    Rigidbody2D mrb;

    GameObject player;
    public AudioClip explosionSound;

    public float fieldImpact;
    public float expForce;
    public LayerMask layertohit;

    public float damageValue;

    public GameObject missileExplosion;
    bool exploded;

    
    
    
    
    
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("player");

        mrb = GetComponent<Rigidbody2D>();
        // With bulletspeed 1 this gives 75 + 120 = 195, applied once as an impulse along the
        // missile's up direction.
        missileForce = 75 + heroPlayer.bulletspeed * 120;
        mrb.AddForce(transform.up * missileForce, ForceMode2D.Impulse);

        // The first call runs at once, so a lifetime of 5 becomes 4 immediately and reaches 0
        // about four seconds after launch.
        InvokeRepeating("decreaseLife", 0f, 1f);

        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        if (heroPlayer.higherPower)
        {
            damageValue = 20;
            sr.color = ultra;
        }
        else
        {
            // weaponLevel 1 gives (1 + 9) × 1.5 = 15, and level 4 gives 19.5.
            damageValue = (heroPlayer.weaponLevel + 9) * 1.5f;
            switch (heroPlayer.weaponLevel)
            {
                case 1: sr.color = blue; break;
                
                case 2: sr.color = orange; break;
                
                case 3: sr.color = pink; break;

                case 4: sr.color = purple; break;

                default: sr.color = blue; break;
            }
        }
        
    }


    void decreaseLife()
    {
        lifetime--;
    }
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, -rotationSpeed * Time.deltaTime);
        if(lifetime == 0)
        {
            explode();
        }
    }

    void explode()
    {
        // A missile explodes once, though it may touch two objects in one step, or touch one in
        // the frame its lifetime runs out.
        if (exploded) return;
        exploded = true;
        AudioSource.PlayClipAtPoint(explosionSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));
        GameObject missileExplosionTemp = Instantiate(missileExplosion, transform.position, transform.rotation);
        // The radius is recomputed at explosion time, so blastLevel 2 gives 7 + 3 = 10 units.
        fieldImpact = 7 + player.GetComponent<heroPlayer>().blastLevel * 1.5f;
        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, fieldImpact, layertohit);
        foreach(Collider2D v in enemies)
        {
            Vector2 explodeVec = v.transform.position - transform.position;
            // The offset is not normalized, so the push grows with distance from the centre. Every
            // collider found needs a Rigidbody2D on its object.
            v.gameObject.GetComponent<Rigidbody2D>().AddForce(explodeVec * expForce);
            
            BasicEnemyLogic b = v.GetComponent<BasicEnemyLogic>();
            if (b)
            {
                float dist = Vector2.Distance(v.ClosestPoint(transform.position), transform.position);
                // prod is 1 at the centre and 0 at the rim. With radius 10 and the closest point 5
                // away, prod is 0.5, so damage 15 deals (int)7.5 = 7.
                float prod = Mathf.InverseLerp(fieldImpact, 0, dist);
                b.health -= (int)(prod * damageValue);
                b.damage();
            }
            Destroy(gameObject);
        }
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, fieldImpact);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Contact with bullets or missiles never triggers the explosion; contact with anything
        // else does.
        if (!other.gameObject.CompareTag("bullet") && !other.gameObject.CompareTag("missile"))
        {
            explode();
        }    
    }
}
