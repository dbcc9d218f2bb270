/*
 * Colors a particle explosion from a source (an enemy, an enemy bullet, the player's bullet or the
 * player) and removes it after a countdown. Each inherit method sets a start and end color, and
 * getCol turns them into the particle system's color-over-lifetime gradient. Start covers the
 * player-bullet and player-death cases itself, while the enemy cases wait for a caller.
 */
using UnityEngine;

public class EnemyExplosion : MonoBehaviour
{
    public ParticleSystem PS;
    float size;
    Color startCol;
    Color endCol;
    public Color enemyBulletCol;
    public float timetodie;
    public bool playerBullet;
    public bool playerDeath;
    public bool enemyBullet;
    // Start is called before the first frame update
    void Start()
    {
        // playerBullet wins over playerDeath: the return skips the player check even when both
        // flags are set.
        if(playerBullet){ 
            inheritFromBullet();
           return;
        }
        if(playerDeath){
            inheritFromPLayer();
            }
    }

    // Update is called once per frame
    void Update()
    {
        // timetodie counts down in seconds of frame time, so a value of 1.5 destroys the object
        // about 1.5 seconds after spawning.
        timetodie -= Time.deltaTime;
        if(timetodie <= 0){
            Destroy(gameObject);
        }
    }

    public void inheritFromEnemy(GameObject enemy) {
        startCol = enemy.GetComponent<BasicEnemyLogic>().maincol;
        endCol = Color.white;
        // The explosion is scaled uniformly to five times the enemy's x scale, so an enemy scaled
        // 0.4 gives an explosion of scale 2.
        size = enemy.transform.localScale.x * 5;
        transform.localScale = new Vector3(size,size,size);
        getCol();
    }

    public void inheritFromPLayer(){
        startCol = Color.white;
        // Start and end are both white, so the gradient does not change color.
        endCol = startCol;
        getCol();
    }

    public void inheritFromEnemyBullet(GameObject enemyBullet){
        startCol = enemyBullet.GetComponent<SpriteRenderer>().color;
        endCol = Color.white;
        getCol();
    }

    public void inheritFromBullet(){
        // The color follows the static weapon level: levels 1 to 3 each have their own color, and
        // level 4 and any other value share one.
        switch(heroPlayer.weaponLevel){
            case 1:
            startCol = new Color32(0,255,253,255);
            break;

            case 2:
            startCol = new Color32(255,209,73,255);
            break;

            case 3:
            startCol = new Color32(255,0,152,255);
            break;

            case 4:
            startCol = new Color32(217,85,255,255);
            break;

            default:
            startCol = new Color32(217,85,255,255);

            break;

        } 
        endCol = Color.white;
        getCol();

    }

    void getCol(){
        var col = PS.colorOverLifetime;
        col.enabled = true;
        Gradient grad = new Gradient();
        // Both alpha keys are 1, so particles stay opaque and only the color blends from startCol
        // at birth to endCol at death.
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(startCol, 0.0f), new GradientColorKey(endCol , 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1, 1.0f) });
        col.color = grad;

    }
}
