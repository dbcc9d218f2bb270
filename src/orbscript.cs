/*
 * Collectible orb: it scatters for its first second, drifts toward the player, rushes at them
 * within 5 units and vanishes after 10 seconds. Touching the player adds 2 orbs and plays a sound.
 */
using UnityEngine;

public class orbscript : MonoBehaviour
{
    public Rigidbody2D rb;
    public Vector2 force;
    public float lifetime;
    public float movetime = 1;

    public AudioClip orbsound;

    void Start()
    {
        force = new Vector2(Random.Range(-10f, 10f), Random.Range(-10f, 10f));
    }

    // Update is called once per frame
    void Update()
    {
        movetime -= Time.deltaTime;
        lifetime += Time.deltaTime;

       

        Vector2 heroDir = GameObject.FindGameObjectWithTag("player").transform.position - gameObject.transform.position;
        
        

        if (movetime > 0)
        {
            // The scatter speed falls linearly to zero over the first second.
            rb.velocity = force * movetime;
        }

        // Beyond 5 units, the pull is 0.2 / distance, so an orb 10 units away gets 0.02 per frame.
        // Closer than that, velocity is set straight to 30 toward the player.
        if(heroDir.magnitude >= 5)
        {
            rb.AddForce(heroDir.normalized * (1f / heroDir.magnitude) * .2f);
        }
        else
        {
            rb.velocity = heroDir.normalized * 30;
        }
        
        
        if(lifetime >= 10)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            heroPlayer.orbs += 2;
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so the position can still be read for
            // the sound.
            AudioSource.PlayClipAtPoint(orbsound, transform.position, 1f);
        }
    }
}
