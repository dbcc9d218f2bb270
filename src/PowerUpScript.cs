/*
 * Moves a pickup and times it out. For its first second it scatters in a random direction. It then
 * drifts toward the player and rushes at them when close. It blinks during its last two seconds
 * and is destroyed when its lifetime ends, while a child Image shows the remaining time as a ring.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpScript : MonoBehaviour
{
    public Image lifetimeRing;
    public float lifetime = 7;

    public float movetime = 1;

    public bool isBlinking;
    public bool blinkState;
    public SpriteRenderer sprite;
    public Color initialCol;
    public Color trans;

    public Text multiplierText;

    public Rigidbody2D rb;

    public Vector2 force;

    private void Awake()
    {
        // Takes the first Image on this object or its children, replacing any inspector value.
        lifetimeRing = GetComponentInChildren<Image>();
        
        
    }

    private void Start()
    {
        force = new Vector2(Random.Range(-10f, 10f), Random.Range(-10f, 10f));
    }
    // Update is called once per frame
    void Update()
    {
        // The ring divides by a fixed 7, so 3.5 seconds left shows half a ring.
        lifetimeRing.fillAmount = lifetime / 7;
        lifetime -= Time.deltaTime;
        if(lifetime <= 0)
        {
            Destroy(gameObject);
        }

        if(lifetime <= 2)
        {
            // The flag makes the repeating blink start once instead of on every frame below two
            // seconds.
            if (!isBlinking)
            {
                isBlinking = true;
                startBlinking();
                
            }
        }

        movetime -= Time.deltaTime;

        Vector2 heroDir = GameObject.FindGameObjectWithTag("player").transform.position - gameObject.transform.position;
        
        if (movetime > 0)
        {
            // The scatter speed falls linearly from force to zero over the first second.
            rb.velocity = force * movetime;
        }

        // Beyond 3 units, a small pull of 0.1 / distance builds up. Within 3 units, velocity is
        // set straight to 30 toward the player, overriding the scatter.
        if(heroDir.magnitude >= 3)
        {
            rb.AddForce(heroDir.normalized * (1f / heroDir.magnitude) * .1f);
        }
        else
        {
            rb.velocity = heroDir.normalized * 30;
        }
        

    }

    void startBlinking()
    {
        // The blink toggles every 0.05 s, which gives 10 full on/off cycles per second until the
        // object is destroyed.
        InvokeRepeating("blink", 0f, .05f);
    }

    void blink()
    {
        
            if (blinkState)
            {
                sprite.color = initialCol;
                blinkState = false;
                // The try lets pickups without an assigned multiplierText still blink their
                // sprite.
                try
                {
                    multiplierText.color = initialCol;
                }
                catch { }
            }
            else
            {
                sprite.color = trans;
                blinkState = true;
                try
                {
                    multiplierText.color = trans;
                }
                catch { }
            }
        
        
    }
}
