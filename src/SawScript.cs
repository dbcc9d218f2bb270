/*
 * Spinning saw hazard: it starts at a random angle, rotates at rotationMultiplier degrees per
 * second and takes its color from the player's selected color pair. On contact it sets the
 * player's health to 0 and kills any enemy it touches.
 */
using UnityEngine;

public class SawScript : MonoBehaviour
{
    public float rotationMultiplier;

    public SpriteRenderer sprite;

    bool healthCheat;

    // Start is called before the first frame update
    void Start()
    {
        // Read once at Start, so a later change to infiniteHealth does not affect this saw.
        healthCheat = GameObject.FindGameObjectWithTag("player").GetComponent<heroPlayer>().infiniteHealth;
        sprite.color = GameObject.FindGameObjectWithTag("player").GetComponent<GridModifier>().selectedColPair.col2;
        
        transform.Rotate(0, 0, Random.Range(1f, 360f));
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, rotationMultiplier * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (healthCheat)
        {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
        }
        if (other.gameObject.CompareTag("player") && !healthCheat)
        {
            // Player contact does nothing while the cached infinite-health flag is set.
            heroPlayer.playerHealth = 0;
        }
        
        if(other.gameObject.CompareTag("enemy"))
        {
            other.gameObject.GetComponent<BasicEnemyLogic>().death();
        }
    }
}
