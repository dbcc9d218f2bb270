/*
 * Holds two static values that any script can read without an instance.
 */
using UnityEngine;

public class GLOBALSCRIPT : MonoBehaviour
{
    public static bool firstTime;
    public static int levelsAvailable;

}
