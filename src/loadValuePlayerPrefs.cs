/*
 * On enable, sets the attached Slider from the float saved under key, or from defaultValue when
 * nothing is saved. setValueText shows a value as a whole percentage; for example, 0.756 becomes
 * "76".
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class loadValuePlayerPrefs : MonoBehaviour
{
    public float defaultValue;
    public string key;
    public TMP_Text value;

    void OnEnable()
    {
        GetComponent<Slider>().value = Get(key);
    }

    public float Get(string key)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public void setValueText(float f)
    {
        value.text = Math.Round(f * 100, 0).ToString();
    }

}
