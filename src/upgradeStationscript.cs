/*
 * Shows a station's prompt while the player-tagged object is inside its 2D trigger and hides it on
 * exit, setting the static heroPlayer flag onUpgrade, plus onMod when weaponMods is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class upgradeStationscript : MonoBehaviour
{
    public Text press;
    public bool isUpgrading;
    public bool weaponMods;
    public Text helptext;
    

    // Start is called before the first frame update
    void Start()
    {
        if(heroPlayer.showDeviceHelp == false) {
            helptext.text = "";
        }
        press.enabled = false;
    }

        private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            heroPlayer.onUpgrade = true;
            // Entering also turns off the player's slowMode.
            other.gameObject.GetComponent<heroPlayer>().slowMode = false;
            press.enabled = true;
            if(weaponMods){
            heroPlayer.onMod = true;
            }
            

        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {

        if (other.gameObject.CompareTag("player"))
        {
            // Leaving empties the help text for good, even when showDeviceHelp left it visible at
            // start.
            helptext.text= "";
            heroPlayer.onUpgrade = false;
            press.enabled = false;
            // Cleared only when weaponMods is set, mirroring the enter branch.
            if(weaponMods){
            heroPlayer.onMod = false;
            }

        }
    }

}
