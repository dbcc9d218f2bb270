/*
 * Picks two grid colors from the world name when Awake runs and writes them into this renderer's
 * own material, unless colors are set by hand.
 */
using UnityEngine;

public class GridColor : MonoBehaviour
{
    Material grid;
    public bool manuallySelectColor;
    string world;

    // predefined col
    public Color red;
    public Color orange;
    public Color green;
    public Color blue;
    public Color purple;
    public Color cyan;
    public Color pink;
    public Color white;

    void Awake()
    {
        // Renderer.material gives this object its own material instance, so color changes leave
        // other grids alone.
        grid = GetComponent<MeshRenderer>().material;
        if(manuallySelectColor){
            return;
        }
        // "INITIALIZATION" and the empty string each have their own pair, and any other value,
        // null included, falls to white.
        switch(world){

            case "INITIALIZATION":
            setGridColor(green,blue);
            break;

            case "":
            setGridColor(purple,cyan);
            break;

            default:
            setGridColor(white,white);
            break;
        }
    
    }

    /// <summary>
    /// The material's shader must expose _Color1 and _Color2 for these calls to have an effect.
    /// </summary>
    void setGridColor(Color x, Color y){
        grid.SetColor("_Color1",x);
        grid.SetColor("_Color2",y);

    }

    void setGridMovement(float speed){
        grid.SetFloat("_scrollspeed",speed);
    }
}
