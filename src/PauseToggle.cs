/*
 * Shows or hides the settings panel with a quiet click, and hides the guide button and stats while
 * settings are shown.
 */
using UnityEngine;

public class PauseToggle : MonoBehaviour
{
    public bool settingsOn;
    public GameObject settings;
    public GameObject stats;
    public GameObject guidebutton;

    public AudioClip toggleSound;

    public void toggle()
    {
        // Time scale is 1 while the click starts and 0 after every call, whichever way the panel
        // flips.
        Time.timeScale = 1;
        // Volume is 30% of the saved SFX level; with no saved level it is 0.5 × 0.3 = 0.15.
        AudioSource.PlayClipAtPoint(toggleSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", .5f) * .3f);
        Time.timeScale = 0f;
        settingsOn = !settingsOn;
        settings.SetActive(settingsOn);
        guidebutton.SetActive(!settingsOn);
        stats.SetActive(!settingsOn);
        
    }
}
