/*
 * Counts down a shield's lifetime and shows the fraction left on a bar. It drives the shield
 * material's _a value at both ends of that life, then clears the player's shield flag and removes
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class shield_script : MonoBehaviour
{
    public float initialLifetime;
    public float lifetime;
    public Image timebar;

    public Material shield;

    private void Update()
    {
        lifetime -= Time.deltaTime;
        timebar.fillAmount = lifetime / initialLifetime;

        if(lifetime <= 0)
        {
            heroPlayer.shieldInScene = false;
            shield.SetFloat("_a", 0f);
            Destroy(gameObject);
            // Returning keeps the branch below from overwriting the 0 just set.
            return;
        }

        if(lifetime <= 1)
        {
            // Over the last second _a rises from 0 to 1; 0.5 s left gives 0.5.
            shield.SetFloat("_a", Mathf.Abs(lifetime - 1f));
        }

        if (lifetime >= 9)
        {
            // While lifetime is 9 or more, _a is lifetime minus 9, so 9.5 gives 0.5.
            shield.SetFloat("_a", lifetime - 9f);
        }
    }
}
