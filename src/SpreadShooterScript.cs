/*
 * An enemy that, while the player is within a fixed 20 units and the game is running, spawns one
 * unrotated enemyBullet each time its summed frame time reaches firepower. The shot comes either
 * at once or after a random delay of up to a second, chosen by shooter2. It has no flash, sound or
 * bullet colouring.
 */
using UnityEngine;

public class SpreadShooterScript : MonoBehaviour
{
    private Transform player;
    public GameObject enemyBullet;
    public SpriteRenderer rend;
    public LayerMask playerLayer;
    private float distanceFromPlayer;
    private float elapsed;
    public float firepower;
    // for time between rounds
    public bool shooter2;

    public int spreadLevel;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("player").transform;
    }

    // Update is called once per frame
    private void Update()
    {
        distanceFromPlayer = Vector2.Distance(player.transform.position, transform.position);
        if (distanceFromPlayer <= 20)
        {
            if (!heroPlayer.gameIsOver)
            {
                elapsed += Time.deltaTime;
                if (elapsed >= firepower)
                {
                    // The remainder keeps the overshoot so the period stays steady.
                    elapsed = elapsed % firepower;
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
    }

    private void Shoot()
    {
        Instantiate(enemyBullet, transform.position, Quaternion.identity);
    }
}
