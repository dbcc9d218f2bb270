/*
 * Loading screen: it shows a random tip at start and every 6 seconds, hides the listed objects,
 * and loads a scene asynchronously while filling the bar.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loadingScreenController : MonoBehaviour
{
    [TextArea]
    public string[] tips;
    float timer;
    public Image loadingBar;
    public TMP_Text tiptext;
    public GameObject[] objectsToHide;
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 6)
        {
            changeTipText();
            timer = 0f;
        }
    }

    void changeTipText()
    {
        int r = Random.Range(0, tips.Length);
        tiptext.text = tips[r];
    }

    void Start()
    {
        changeTipText();
    }
    public void loadLevel(int sceneIndex)
    {
        print("loading level...");
        // The time scale is reset before loading, so the loaded scene does not start paused or
        // slowed.
        Time.timeScale = 1f;
        foreach(GameObject hideobject in objectsToHide)
        {
            hideobject.SetActive(false);
        }
        StartCoroutine(loadAsync(sceneIndex));
    }

    IEnumerator loadAsync(int sceneIndex)
    {
        AsyncOperation loading = SceneManager.LoadSceneAsync(sceneIndex);
        while(loading.isDone == false)
        {
            // Progress stops at 0.9 until the scene activates, so dividing by 0.9 fills the bar;
            // for example, 0.45 gives a half-full bar.
            loadingBar.fillAmount = loading.progress / 0.9f;
            print(loading.progress);
            yield return null;
        }
    }
}
