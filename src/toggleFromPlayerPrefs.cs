/*
 * Sets this object's Toggle on only when the int stored under key, or defaultValue if none is
 * stored, equals 1; any other value turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class toggleFromPlayerPrefs : MonoBehaviour
{
    public int defaultValue;
    public string key;

    private void Start()
    {
        if (PlayerPrefs.GetInt(key, defaultValue) == 1)
        {
            GetComponent<Toggle>().isOn = true;
        }
        else { GetComponent<Toggle>().isOn = false; }
    }
}
