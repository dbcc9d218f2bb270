/*
 * Types text out one character at a time into a TextMeshPro label, starting once 1.7 seconds have
 * built up, and destroys this object when the timer reaches 5 seconds. Destroying the object also
 * stops the typing if it hasn't finished.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class StartingLogosScript : MonoBehaviour
{
    public string text;
    private string currentText;
    public TMP_Text TMPText;
    public float typeDelay;
    private float timetaken;
    private bool typestarted = false;

    private void Update()
    {
        if (timetaken >= 1.7f && !typestarted)
        {
            StartCoroutine(typing());
            typestarted = true;
        }
        else
        {
            timetaken += Time.deltaTime;
        }
        if (timetaken >= 5)
        {
            Destroy();
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    private IEnumerator typing()
    {
        // The loop runs Length + 1 times so that it starts with an empty string and ends with the
        // full text.
        for (int i = 0; i < text.Length + 1; i++)
        {
            currentText = text.Substring(0, i);
            TMPText.text = currentText;

            yield return new WaitForSeconds(typeDelay);
        }
    }
}
