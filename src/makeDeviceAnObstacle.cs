/*
 * Makes this object absorb enemy bullets: any "enemybullet" entering the trigger has its Destroyed
 * handler run and is then removed.
 */
using UnityEngine;

public class makeDeviceAnObstacle : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("enemybullet"))
        {
            try
            {
                // A bullet without spreadbulletscript makes this call throw, so the catch handles
                // it as a shooterbulletscrpt bullet.
                other.GetComponent<spreadbulletscript>().Destroyed();
            }
            catch
            {
                other.GetComponent<shooterbulletscrpt>().Destroyed();
            }
            
            Destroy(other.gameObject);
        }
    }
}
