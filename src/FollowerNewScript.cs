/*
 * For bomber followers, drops a bomb prefab at the follower's position once per interval while the
 * game runs, but only when the tagged player is within 30 units.
 */
using UnityEngine;

public class FollowerNewScript : MonoBehaviour
{
    Transform player;
    public SpriteRenderer rend;
    public LayerMask playerLayer;
    public bool isBomber;
    public float nextSpawn = 0f;
    public float interval;
    float distanceFromPlayer;

    public GameObject bomb;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("player").transform;
    }

    // Update is called once per frame
    void Update()
    {   

        if(Time.time > nextSpawn && !heroPlayer.gameIsOver && isBomber){
            // The next drop is scheduled before the range check, so a failed attempt out of range
            // still waits a full interval.
            nextSpawn = Time.time + interval;
            Shoot();
        }
    }

    void Shoot()
    {
        distanceFromPlayer = Vector2.Distance(player.transform.position, transform.position);

        if(distanceFromPlayer <= 30){
        Instantiate(bomb,transform.position,Quaternion.identity);
        }

    }
}
