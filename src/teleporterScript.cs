/*
 * A teleporter pad that is charged by shooting it and used by standing on it. Bullets and missiles
 * entering its trigger add charge scaled by the player's weaponLevel, but only while the player is
 * off the pad and it is not disabled. Update shows charge over chargeMaxValue on a meter. When the
 * player steps onto an enabled pad it passes its colorCode to heroPlayer and retags itself, and if
 * fully charged it shows the prompt and sets heroPlayer.isOnTeleporter. Leaving clears all of
 * this.
 */
using UnityEngine;
using UnityEngine.UI;

public class teleporterScript : MonoBehaviour
{
    public Text press;
    public Image chargeMeter;
    public int charge;
    public int chargeMaxValue;
    public Color colorCode;
    public SpriteRenderer colorCodeIcon;
    public bool disabled;
    public Text helptext;
    public AudioClip chargeSound;
    private bool isOverTeleporter;
    public Text label;
    public GameObject texture;

    // Start is called before the first frame update
    private void Start()
    {
        // With chargeMaxValue 100 the bound is (int)90, and the exclusive int Range gives a
        // starting charge from 0 to 89.
        charge = Random.Range(0, (int)(chargeMaxValue * 0.9));
        if (!heroPlayer.showDeviceHelp)
        {
            helptext.text = "";
        }
        press.enabled = false;
        colorCodeIcon.color = colorCode;
    }

    // Update is called once per frame
    private void Update()
    {
        // The float cast avoids integer division, which would show 0 until full; a charge of 45
        // out of 100 shows 0.45.
        chargeMeter.fillAmount = ((float)charge / chargeMaxValue);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            if (!disabled)
            {
                heroPlayer.currentTeleportCode = colorCode;
                // The tag stays changed while the player is on the pad and goes back to
                // "teleporter" on exit.
                gameObject.tag = "nottheteleporter";
                isOverTeleporter = true;
                // Readiness is only checked on entry, but charge can't rise while the player stays
                // on the pad, because the charging block below is skipped.
                if (charge >= chargeMaxValue)
                {
                    press.enabled = true;
                    heroPlayer.isOnTeleporter = true;
                }
            }
        }
        if (!isOverTeleporter && !disabled) //if on the teleporter it shouldn't charge
        {
            if (other.gameObject.CompareTag("bullet"))
            {

                charge += heroPlayer.weaponLevel;
                Destroy(other.gameObject);
                helptext.text = "";
                AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f) * 0.2f);

            }
            if (other.gameObject.CompareTag("missile"))
            {

                charge += heroPlayer.weaponLevel * 4;
                Destroy(other.gameObject);
                helptext.text = "";
                AudioSource.PlayClipAtPoint(chargeSound, transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f));
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("player"))
        {
            // Exit clears the shared state even for a disabled pad, where entry set none of it.
            heroPlayer.currentTeleportCode = Color.clear;
            press.enabled = false;
            heroPlayer.isOnTeleporter = false;
            gameObject.tag = "teleporter";
            isOverTeleporter = false;
        }
    }
    public void disableTeleporter()
    {
        disabled = true;
        label.text = "USED TELEPORTER";
        texture.GetComponent<SpriteRenderer>().color = Color.grey;
    }
}
