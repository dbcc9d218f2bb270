/*
 * Shows either the help panel or the listed objects, never both, and enabling the component resets
 * it to the objects view.
 */
using UnityEngine;

public class howtoplayscreen : MonoBehaviour
{
    public GameObject[] objectsToClose;
    public GameObject helpInfo;
    private void OnEnable()
    {
        helpToggle(false);
    }
    public void helpToggle(bool show)
    {
        helpInfo.SetActive(show);
        foreach(GameObject obj in objectsToClose)
        {
            obj.SetActive(!show);
        }
        
    }
}
