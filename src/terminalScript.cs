/*
 * An in-game text terminal for switching cheats on and off. Update watches the keys: Escape closes
 * the terminal and shows the armoury panel, releasing Return or pressing Down Arrow sends the
 * field's text to Enter, and a left click selects the field again. Enter compares the text exactly
 * against fixed phrases. Each cheat phrase writes 1 under its own PlayerPrefs key; the other
 * commands list the phrases, report which keys are set, or reset them all to 0. PlayerPrefs keeps
 * these flags across sessions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class terminalScript : MonoBehaviour
{
    public GameObject armoury;
    public GameObject terminal;
    public TMP_InputField terminalInput;
    public TMP_Text terminalOutput;

    private void Start()
    {
        terminalOutput.text = "";
    }

    public void ActiveInput()
    {
        terminalInput.ActivateInputField();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (terminal.activeInHierarchy)
            {
                terminal.SetActive(false);
                armoury.SetActive(true);
                // The typed text is cleared here so the terminal opens empty next time.
                terminalInput.text = "";
            }
        }

        // The field isn't cleared after submitting, so each further Return or Down Arrow sends the
        // same text again.
        if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            Enter(terminalInput.text);
        }

        if (Input.GetMouseButtonDown(0))
        {
            terminalInput.Select();
        }
    }

    public void Enter(string code)
    {
        // Matching is exact, so different capitals, missing punctuation or an extra space all fall
        // through to default.
        switch (code)
        {
            case "no, no god. the only man in the sky is me.":
                PlayerPrefs.SetInt("C_INFHEALTH", 1); // inf health
                terminalOutput.text = "Infinite health cheat activated.";
                break;

            case "you're not the real heroes. i'm the real hero.":
                PlayerPrefs.SetInt("C_INFORBS", 1); // inf orbs
                terminalOutput.text = "Infinite orbs cheat activated.";
                break;

            case "i'm the homelander, and i can do whatever the fuck i want.":
                PlayerPrefs.SetInt("C_NOOVERHEAT", 1); //no overheat
                terminalOutput.text = "No overheat cheat activated.";
                break;

            case "is your idiot brain getting fucked by stupid?":
                PlayerPrefs.SetInt("C_FUNNYDEATHS", 1);
                terminalOutput.text = "???";
                break;

            case "eat fucking timothy.":
                PlayerPrefs.SetInt("C_OCTOSHOT", 1); // octoshot
                terminalOutput.text = "Octo-shot cheat activated.";
                break;

            case "i prefer to be loved, but if you take that away from me, then being feared is fine by me.":
                PlayerPrefs.SetInt("C_XMODE", 1); // extreme
                terminalOutput.text = "Extreme mode cheat activated.";
                break;

            case "show all commands":
                terminalOutput.text =
                "\nno, no god. the only man in the sky is me." +
                "\nyou're not the real heroes. i'm the real hero." +
                "\ni'm the homelander, and i can do whatever the fuck i want." +
                "\nis your idiot brain getting fucked by stupid?" +
                "\neat fucking timothy." +
                "\ni prefer to be loved, but if you take that away from me, then being feared is fine by me.";
                break;

            // Only keys holding exactly 1 are listed; a key that was never set reads as 0.
            case "show all cheats":
                terminalOutput.text = "You have activated:";
                if (PlayerPrefs.GetInt("C_INFHEALTH", 0) == 1) //inf health
                {
                    terminalOutput.text += "\nINFINITE HEALTH ";
                }
                if (PlayerPrefs.GetInt("C_INFORBS", 0) == 1) // inf orbs
                {
                    terminalOutput.text += "\nINFINITE ORBS ";
                }
                if (PlayerPrefs.GetInt("C_NOOVERHEAT", 0) == 1) //no overheat
                {
                    terminalOutput.text += "\nNO OVERHEAT ";
                }
                if (PlayerPrefs.GetInt("C_OCTOSHOT", 0) == 1) // octoshot
                {
                    terminalOutput.text += "\nOCTO-SHOT";
                }
                if (PlayerPrefs.GetInt("C_FUNNYDEATHS", 0) == 1)
                {
                    terminalOutput.text += "\n???";
                }
                if (PlayerPrefs.GetInt("C_XMODE", 0) == 1) // extreme
                {
                    terminalOutput.text += "\nEXTREME MODE";
                }
                break;

            // Every key is written as 0 instead of deleted, so a later "show all cheats" lists
            // none.
            case "clear all cheats":
                PlayerPrefs.SetInt("C_INFHEALTH", 0); // inf health
                PlayerPrefs.SetInt("C_INFORBS", 0); // inf orbs
                PlayerPrefs.SetInt("C_NOOVERHEAT", 0); //no overheat
                PlayerPrefs.SetInt("C_FUNNYDEATHS", 0);
                PlayerPrefs.SetInt("C_OCTOSHOT", 0); // octoshot
                PlayerPrefs.SetInt("C_XMODE", 0); // extreme
                terminalOutput.text = "All cheats cleared.";
                break;

            case "":
                terminalOutput.text = "No entry.";
                break;

            default:
                // This echoes terminalInput.text and not code; the two are the same when Update
                // calls Enter.
                terminalOutput.text = "'" + terminalInput.text + "' is not recognized as a command.";
                break;
        }
    }
}
