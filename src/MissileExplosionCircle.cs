/*
 * Colors an explosion ring by the current weapon level and fades it toward final as it grows,
 * using the parent MissileExplosion's maxScale as the full size. The same start and end colors are
 * applied once to the child particle system as a color-over-lifetime gradient.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;

public class MissileExplosionCircle : MonoBehaviour
{
    public SpriteRenderer sr;

    public float maxScale;
    public Color init;
    public Color final;
    public GameObject particle;

    private void Start()
    {
        switch (heroPlayer.weaponLevel)
        {
            case 1:
                init = new Color32(0, 255, 253, 255);
                break;
            case 2:
                init = new Color32(255, 209, 73, 255);
                break;
            case 3:
                init = new Color32(255, 0, 152, 255);
                break;
            case 4:
                init = new Color32(217, 85, 255, 255);
                break;
            // Any level outside 1 to 4 uses the level-4 color.
            default:
                init = new Color32(217, 85, 255, 255);
                break;
        }
        
        maxScale = GetComponentInParent<MissileExplosion>().maxScale;

        getCol();
    }

    private void Update()
    {
        // The lerp weight is the ring's x scale over maxScale, so a scale of 0.75 with maxScale
        // 1.5 gives a color halfway to final. Color.Lerp clamps the weight to the range 0 to 1.
        sr.color = Color.Lerp(init, final, transform.localScale.x / maxScale);
    }

    void getCol()
    {
        var col = particle.GetComponent<ParticleSystem>().colorOverLifetime;
        col.enabled = true;

        Gradient grad = new Gradient();
        // Both alpha keys are 1, so the particles stay opaque while they shift from init to final.
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(init, 0.0f), new GradientColorKey(final, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });

        col.color = grad;
    }


}
