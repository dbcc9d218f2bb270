/*
 * Sets the light's color each frame from the player's static weapon level, so a level change shows
 * on the next frame; any level other than 1 to 3 uses col4.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    Color startCol;
    public Light li;

    public Color col1;
    public Color col2;
    public Color col3;
    public Color col4;

    private void Update()
    {
        switch (heroPlayer.weaponLevel)
        {
            case 1: startCol = col1; break;
           
            case 2: startCol = col2;break;
           
            case 3: startCol = col3; break;
            
            case 4: startCol = col4; break;
           
            default: startCol = col4; break;
        }

        li.color = startCol;
    }
}
