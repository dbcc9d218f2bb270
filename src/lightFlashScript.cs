/*
 * Fades a Light from maxBrightness down to minBrightness over timeTaken seconds, then destroys the
 * object if destroyOnceDone is set. Flash restarts the fade from full brightness.
 */
using UnityEngine;

public class lightFlashScript : MonoBehaviour
{
    public float maxBrightness;
    public float minBrightness;
    public float timeTaken;
    public bool destroyOnceDone = true;
    public Color customColor;
    public Light lightController;
    float initialTimeTakenValue;
    public bool getColorFromParent;

    void Start()
    {
        // Keeps the full duration, which Flash restores and the fade ratio divides by.
        initialTimeTakenValue = timeTaken;
        lightController = gameObject.GetComponent<Light>();
        if(getColorFromParent)
        {
            lightController.color = gameObject.GetComponentInParent<SpriteRenderer>().color;
        }
        else
        {
            lightController.color = customColor;
        }
    }

    void Update()
    {
        if(timeTaken > 0)
        {
            timeTaken -= Time.deltaTime;
        }
        else
        {
            if (destroyOnceDone)
            {
                Destroy(gameObject);
            }
        }
        // The ratio falls from 1 to 0 over the duration. Lerp clamps it, so halfway gives the
        // midpoint brightness, and the overshoot below 0 holds at minBrightness.
        lightController.intensity = Mathf.Lerp(minBrightness, maxBrightness, timeTaken / initialTimeTakenValue);
    }
    public void Flash ()
    {
        timeTaken = initialTimeTakenValue;
    }

    /// <summary>
    /// The colour and time are copied into the light and the stored duration only in Start, so this
    /// call must come before Start to affect the fade. The intensity set here is overwritten by the
    /// next Update.
    /// </summary>
    public void inheritFromEnemy(GameObject enemy, float time, float intensity)
    {
        getColorFromParent = false;
        customColor = enemy.GetComponent<SpriteRenderer>().color;
        timeTaken = time;
        gameObject.GetComponent<Light>().intensity = intensity;
    }
}
