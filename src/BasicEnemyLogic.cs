/*
 * Runs one enemy from spawn to death: it loses health to player and turret bullets, zeroes the
 * player's health on contact unless infinite health is on, and is removed when its health,
 * lifetime or distance from the player runs out. Start caches the renderer, base colour, player
 * reference and the starting health, which later sets both the score reward and the orb count.
 * Update polls health every frame, so anything that sets health to 0 triggers death() on the next
 * Update. Death writes to shared static state on heroPlayer (score, kill count), and hits play a
 * short white flash through a restartable coroutine.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class BasicEnemyLogic : MonoBehaviour
{
    public int health;
    /// <summary>
    /// Copy of the starting health taken in Start; it is the base score reward and sets how many
    /// orbs drop.
    /// </summary>
    int value;
    float speedRandomizer;
    public GameObject orb;
    SpriteRenderer rend;
    public Color maincol;
    public float lifeTime;
    public bool doNotDie;
    GameObject player;
    bool infhealth;
    public float distanceFromPlayer;
    public GameObject deathExplosion;
    public AudioClip[] deathSounds;
    public AudioClip[] hitSounds;
    public GameObject deathFlash;
    public GameObject healthPowerup;
    public GameObject speedPowerup;
    public GameObject overheatPowerup;
    public GameObject shieldPowerup;
    public GameObject multiplyPowerup;
    /// <summary>
    /// Exclusive upper bound of the powerup roll; only rolls 1–5 spawn anything, so for example
    /// ChanceSize 21 gives each powerup a 1 in 20 chance.
    /// </summary>
    public int ChanceSize;
    public Coroutine flashRoutine;


    void Start()
    {
        rend = gameObject.GetComponent<SpriteRenderer>();
        maincol = rend.color;
        // Captured before any damage, so the reward reflects full health rather than what is left.
        value = health;
        player = GameObject.FindGameObjectWithTag("player");
        // Read once at spawn, so a later change to infiniteHealth does not reach enemies already
        // alive.
        infhealth = player.GetComponent<heroPlayer>().infiniteHealth;
    }

    void Update()
    {
        if (health <= 0)
        {
            death();
        }

        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
        distanceFromPlayer = (player.transform.position - transform.position).magnitude;
        // Enemies left more than 1000 units from the player are removed without reward.
        if (distanceFromPlayer > 1000)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("bullet"))
        {
            Destroy(other.gameObject);
            AudioSource.PlayClipAtPoint(hitSounds[Random.Range(0, hitSounds.Length)], transform.position, PlayerPrefs.GetFloat("sfxvolume", 0.5f));
            damage();

            health -= other.gameObject.GetComponent<bulletScript>().power;
        }
        else if (other.gameObject.CompareTag("player") && infhealth == false)
        {
            // Contact sets the player's shared health straight to 0 instead of dealing partial
            // damage.
            heroPlayer.playerHealth = 0;
        }
        else if (other.gameObject.CompareTag("turretbullet"))
        {
            // Turret bullets deal a fixed 2 damage, whatever the weapon level.
            health -= 2;
            damage();
            Destroy(other.gameObject);
        }


    }

    public void death()
    {
        heroPlayer script = player.GetComponent<heroPlayer>();
        script.MMtxt.fontSize = 17;
        // The popup shows the multiplied reward: value 20 with multiplier 3 shows "+60".
        script.MMfadeout("+" + (value * heroPlayer.scoreMultiplier).ToString());
        // Powerups can only drop in scenes whose build index is 2 or lower.
        if(SceneManager.GetActiveScene().buildIndex <= 2)
        {
            ChoosePowerup();
        }
        
        rend.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        heroPlayer.currentscore += value * heroPlayer.scoreMultiplier;
        heroPlayer.enemieskilled++;

        AudioSource.PlayClipAtPoint(deathSounds[Random.Range(0, deathSounds.Length)], transform.position, PlayerPrefs.GetFloat("sfxvolume", 1));
        // Destroy is deferred until the end of the frame, so the code below can still read this
        // object's transform.
        Destroy(gameObject);

        // One orb per 5 points of value, using integer division: value 23 gives 4 orbs, and a
        // value below 5 gives none.
        for (int i = 1; i <= (value / 5); i++)
        {
            float deflection = Random.Range(0f, 360f);

            GameObject ball = Instantiate(orb, gameObject.transform.position, Quaternion.identity);


        }

        // This is the prefab asset itself, not a copy; it is configured first so that the instance
        // spawned next carries the enemy's settings.
        GameObject explosionPrefab = deathExplosion;
        explosionPrefab.GetComponent<EnemyExplosion>().inheritFromEnemy(gameObject);
        Instantiate(explosionPrefab, transform.position, (transform.rotation));


        // The flash prefab is set up the same way before it is instantiated, and it is marked to
        // destroy itself when it finishes.
        lightFlashScript flashin = deathFlash.GetComponent<lightFlashScript>();
        flashin.inheritFromEnemy(gameObject, 0.3f, 35);
        flashin.destroyOnceDone = true;
        Instantiate(deathFlash, transform.position, (transform.rotation));
    }
    private void ChoosePowerup()
    {
        switch (Random.Range(1, ChanceSize))
        {
            case 1:
                Instantiate(healthPowerup, transform.position, Quaternion.identity);
                break;
            case 2:
                Instantiate(speedPowerup, transform.position, Quaternion.identity);
                break;
            case 3:
                Instantiate(overheatPowerup, transform.position, Quaternion.identity);
                break;
            case 4:
                // A shield roll spawns nothing while a shield is already in the scene.
                if (heroPlayer.shieldInScene == false)
                {
                    Instantiate(shieldPowerup, transform.position, Quaternion.identity);
                }
                break;
            case 5:
                Instantiate(multiplyPowerup, transform.position, Quaternion.identity);
                break;
        }
    }

    /// <summary>
    /// Shows white for 0.05 s, restores the colour saved in Start, then clears the handle so
    /// damage() knows no flash is running.
    /// </summary>
    public IEnumerator flashRoutineC()
    {
        rend.color = Color.white;
        yield return new WaitForSeconds(0.05f);
        rend.color = maincol;
        flashRoutine = null;
    }

    public void damage()
    {
        // Stopping the running flash first keeps two coroutines from overlapping, which could
        // otherwise leave the sprite white after one of them resets the colour.
        if (flashRoutine != null)
        {
            StopCoroutine(flashRoutine);
        }
        flashRoutine = StartCoroutine(flashRoutineC());
    }
}
