/*
 * Blinks an Image between the norm and trans colours once its fillAmount reaches
 * blinkingThreshold, blinking faster as the fill approaches full. Below the threshold it shows
 * norm steadily. With a threshold of 0 or less, fill is ignored and isBlinking alone decides.
 */
using UnityEngine;
using UnityEngine.UI;

public class blinkingScript : MonoBehaviour
{
    public Image sprite;
    public Color norm;
    public Color trans;
    float time;
    public bool isBlinking;
    public float blinkingThreshold;
    float diff;

    // Start is called before the first frame update
    void Start()
    {
        sprite.color = norm;
    }

    // Update is called once per frame
    void Update()
    {

        if (blinkingThreshold > 0)
        {
            if (sprite.fillAmount >= blinkingThreshold)
            {
                // The rate runs from 10 at the threshold to 40 at full: threshold 0.5 and fill
                // 0.75 give 10 + 0.5 × 30 = 25.
                diff = 10 + ((sprite.fillAmount - blinkingThreshold) / (1 - blinkingThreshold) * 30);

                isBlinking = true;


            }
            else
            {



                isBlinking = false;
                sprite.color = norm;



            }
        }





        if (isBlinking)
        {
            // The colour changes each time the counter passes a whole number, so a rate of 20
            // gives 10 full on-off cycles per second.
            time += Time.deltaTime * diff;
            if (((int)time) % 2 == 0)
            {
                sprite.color = trans;
                return;
            }
            sprite.color = norm;
        }



    }

    private void StopBlinking()
    {
        isBlinking = false;
        sprite.color = norm;
    }

    private void disable()
    {
        sprite.enabled = false;

    }
}
