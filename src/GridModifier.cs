/*
 * At Start, chooses one color pair and writes it into the ground, stars and walls materials so
 * they share a palette.
 */
using UnityEngine;

public class GridModifier : MonoBehaviour
{

    public Material menuGround;
    public Material ground;
    public  Material stars,walls;
    public ColorPair[] colorCollection;
    public ColorPair hellcolors;
    public ColorPair selectedColPair;

    void Start()
    {
        setGround();
    }
    public void setGround(){
        // Needs a heroPlayer on this object. Extreme mode always uses hellcolors. Otherwise the
        // int Random.Range excludes its upper bound, so any index of a non-empty colorCollection
        // can be drawn.
        selectedColPair = (GetComponent<heroPlayer>().extremeMode)? hellcolors: colorCollection[Random.Range(0,colorCollection.Length)];

        // These are material references rather than per-renderer instances, so every renderer that
        // uses them changes color.
        ground.SetColor("_Color1",selectedColPair.col1);
        ground.SetColor("_Color2",selectedColPair.col2);
            
        stars.SetColor("_Color1",selectedColPair.col1);
        stars.SetColor("_Color2",selectedColPair.col2);
        
        walls.SetColor("_Color1",selectedColPair.col1);
        walls.SetColor("_Color2",selectedColPair.col2);
    }

    
    
}

/// <summary>
/// Serializable lets ColorPair values be edited in the inspector.
/// </summary>
[System.Serializable]
public class ColorPair
{
    public Color col1;
    public Color col2;
}
