/*
 * Counts a bomb down. The meter shows the fraction of its starting lifetime left, and at zero the
 * bomb spawns spreadValue debris objects evenly spread around its own rotation, then destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class bombscript : MonoBehaviour
{
    public float lifetime;
    float initLifetime;
    public int spreadValue;
    public GameObject debris;
    public Rigidbody2D rb;
    public Image timeMeter;

    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("player");
        initLifetime = lifetime;
    }

    // Update is called once per frame
    void Update()
    {
        // The fill is set before the decrement, so the meter lags one frame behind the timer.
        timeMeter.fillAmount = (lifetime / initLifetime);
        lifetime -= Time.deltaTime;

        if (lifetime <= 0)
        {

            Explode();

            Destroy(this.gameObject);
        }

    }



    void Explode()
    {
        for (int i = 1; i <= spreadValue; i++)
        {
            // Example: spreadValue 8 gives 45° spacing, so the debris spawns at 0°, 45°, … 315°
            // relative to the bomb's rotation.
            float spacing = 360f / spreadValue;
            Instantiate(debris, transform.position, transform.rotation * Quaternion.Euler(0, 0, ((0 + (i - 1) * spacing))));
        }
    }
}
