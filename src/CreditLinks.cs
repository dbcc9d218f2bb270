/*
 * Opens the given URL with Application.OpenURL, for credit buttons to call.
 */
using UnityEngine;

public class CreditLinks : MonoBehaviour
{
    public void visitSite(string url)
    {
        Application.OpenURL(url);
    }
}
