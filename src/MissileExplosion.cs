/*
 * Grows the explosion circle from zero to a size set by the player's blast level over timeTaken
 * seconds, then removes the whole explosion object.
 */
using UnityEngine;

public class MissileExplosion : MonoBehaviour
{
    public GameObject circle;
    public float timeTaken = 0.5f;

    float circleTimer;

    Vector3 lowerScale;
    Vector3 upperScale;

    public float maxScale;

    GameObject player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("player");

        // This overrides any inspector value: blastLevel 5 gives 5 / 10 + 1 = 1.5, and level 0
        // gives 1.
        maxScale = player.GetComponent<heroPlayer>().blastLevel / 10f + 1;
        lowerScale = new Vector3(0, 0, 0);
        upperScale = new Vector3(maxScale, maxScale, maxScale);
    }
    void Update()
    {
        circleTimer += Time.deltaTime;
        // Vector3.Lerp clamps its weight, so the circle holds full size until it is destroyed.
        circle.transform.localScale = Vector3.Lerp(lowerScale, upperScale, circleTimer / timeTaken);
        if(circleTimer >= timeTaken)
        {
            Destroy(gameObject);
        }
    }
}
