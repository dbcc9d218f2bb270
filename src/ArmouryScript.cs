/*
 * Menu handler that switches on the loading screen and has its loadingScreenController load level
 * 1, whatever worldType is passed.
 */
using UnityEngine;

public class ArmouryScript : MonoBehaviour
{
    public static int armouryPage = 1;
    public int armouryPage_;
    public int lastArmouryPage;

    public GameObject LoadingScreen;

    public void endlessLevelLoader(string worldType)
    {
        LoadingScreen.SetActive(true);
        LoadingScreen.GetComponent<loadingScreenController>().loadLevel(1);
    }
}
