/*
 * Hides or shows a list of HUD elements by culling their CanvasRenderers. It applies the saved
 * hidehud choice on Awake and saves each change back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class objectToToggle
{
    public GameObject obj;
    public Color defaultCol = Color.white;
}

public class RuntimeUIScript : MonoBehaviour
{

    public objectToToggle[] thingsToToggle;

    private void Awake()
    {
        if(PlayerPrefs.GetInt("hidehud", 0) == 1)
        {
            hideHUD(true);
        }
        else
        {
            hideHUD(false);
        }
    }
    public void hideHUD(bool invisible)
    {
        // Every listed object needs a CanvasRenderer.
        foreach(objectToToggle o in thingsToToggle)
        {
            if (!invisible)
            {
                // Culling stops drawing without deactivating the object, so the object stays
                // active.
                o.obj.GetComponent<CanvasRenderer>().cull = false;
                // The preference is written inside the loop, so with an empty list the choice is
                // not stored.
                PlayerPrefs.SetInt("hidehud", 0);
            }
            else
            {
                print("invisible");
                o.obj.GetComponent<CanvasRenderer>().cull = true;
                PlayerPrefs.SetInt("hidehud", 1);
                
            }
        }
    }
}
