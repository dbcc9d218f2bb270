/*
 * Spawns a random enemy prefab from the enemies array at this position. Both the range of allowed
 * indices and the spawn period follow the shared game timer. Update turns the timer into whole
 * "minutes" of minuteUnit ticks, widens the index range as they pass (or fixes a hard range in
 * extreme mode), and calls Spawn each time counter reaches interval. Spawn does nothing while the
 * number of objects tagged "enemy" is at or above the player's maxEnemiesInGame. Start spawns one
 * enemy whether or not isActivated is set.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour
{
    public GameObject[] enemies;
    public float interval = 15;
    public bool isActivated;
    private float initialInterval;
    private int maxEnemiesInGame;
    [Range(1, 20)]
    private int minEnemy;
    [Range(1, 20)]
    private int maxEnemy;
    private int enemyNo;
    [Tooltip("initially, 6000 stands for 60 seconds a unit")]
    public int minuteUnit = 3000;
    private int minutes;
    private GameObject player;
    public GameObject texture;
    private float counter;
    private bool extremeMode;

    // Start is called before the first frame update
    private void Start()
    {
        initialInterval = interval;
        player = GameObject.FindGameObjectWithTag("player");
        extremeMode = player.GetComponent<heroPlayer>().extremeMode;
        maxEnemiesInGame = player.GetComponent<heroPlayer>().maxEnemiesInGame;
        Spawn();
    }

    // Update is called once per frame
    private void Update()
    {
        // This is integer division: with minuteUnit 3000 and gameTimer 9500, minutes is 3.
        minutes = heroPlayer.gameTimer / minuteUnit;

        if (extremeMode)
        {
            minEnemy = 4;
            maxEnemy = enemies.Length - 1;
            interval = 4;
        }
        else
        {
            // maxEnemy rises by one per minute from 2 at minute 0 and stops rising once it equals
            // enemies.Length - 1, the last valid index.
            if (minutes <= enemies.Length - 3)
            {
                maxEnemy = minutes + 2;
            }
            // minEnemy and interval are fields, so each case's value stays in force through the
            // following minutes that have no case of their own.
            switch (minutes)
            {
                case 0:
                    minEnemy = 0;
                    break;

                case 3:
                    minEnemy = 1;

                    break;

                case 4:
                    minEnemy = 2;
                    break;

                case 6:
                    minEnemy = 4;
                    break;

                case 13:
                    // These steps scale initialInterval, captured in Start, so minutes 13, 17 and
                    // 20 give 75%, 50% and 25% of the starting period instead of compounding.
                    interval = initialInterval * 0.75f;
                    break;

                case 17:
                    interval = initialInterval * 0.5f;
                    break;

                case 20:
                    interval = initialInterval * 0.25f;
                    break;
            }
        }

        counter += Time.deltaTime;
        // counter keeps growing while the other conditions block spawning, so once they all hold,
        // the first timed spawn can follow on the very next frame.
        if (counter >= interval && !heroPlayer.gameIsOver && heroPlayer.gameTimer > 600 && isActivated)
        {
            Spawn();
            counter = 0;
        }
    }

    private void Spawn()
    {
        if (GameObject.FindGameObjectsWithTag("enemy").Length < maxEnemiesInGame)
        {
            // The int overload of Random.Range excludes its upper bound, so + 1 is needed for
            // maxEnemy itself to be picked.
            enemyNo = Random.Range(minEnemy, maxEnemy + 1);
            Instantiate(enemies[enemyNo], transform.position, Quaternion.identity);
        }
    }
}
