/*
 * Runs the semicolon-separated commands typed into a menu terminal. Each command either loads a
 * named preset through MainMenuScript or sets one entry of SettingsScript.Instance.Vars, parsing
 * the new value to the type that entry already holds. submitTerminal reads the displayed text,
 * clears the input field, runs every command in order, then asks the main menu to refresh its
 * preset text.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class menuInputTerminalController : MonoBehaviour
{
    /// <summary>
    /// Object whose TextMeshProUGUI text is read as the command line; the TMP_InputField that gets
    /// cleared sits on this same object.
    /// </summary>
    public GameObject terminalInputField;
    /// <summary>
    /// Object carrying the MainMenuScript that loads presets and redraws the preset text.
    /// </summary>
    public GameObject MainMenu;

    public void submitTerminal()
    {
        string terminalText = terminalInputField.GetComponent<TextMeshProUGUI>().text;
        // The text is already copied into terminalText, so clearing the field here does not affect
        // the commands below.
        GetComponent<TMP_InputField>().text = "";
        Debug.Log(terminalText);
        // Line breaks become spaces, so a multi-line entry runs as one line split only at
        // semicolons; "a 1;b 2" gives the commands "a 1" and "b 2".
        foreach (string str in terminalText.Replace('\n',' ').Replace('\r',' ').Split(';'))
        {
            string[] comps = str.Split(' ');
            List<string> nonEmptyComps = new List<string>();
            foreach (var s in comps)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    nonEmptyComps.Add(s);
                }
            }
            // Repeated spaces leave empty strings after Split, and dropping them makes "speed   3"
            // count as two components. A command with one component or none, such as the empty
            // segment after a trailing ";", falls through every branch and does nothing.
            comps = nonEmptyComps.ToArray();
            Debug.LogFormat("command: {0}",str);
            if (comps.Length > 1)
            {
                // Leading spaces, as after "; ", are skipped. The preset name is everything after
                // "load ", spaces included; a lone "load" has one component and is ignored.
                if (str.TrimStart().StartsWith("load "))
                {
                    Debug.LogFormat("loading the preset: {0}", str.TrimStart().Remove(0,5));
                    MainMenu.GetComponent<MainMenuScript>().loadPreset(str.TrimStart().Remove(0,5));
                }
                else if (comps.Length == 2)
                {
                    Debug.LogFormat("command: {0}. components: `{1}` and `{2}`",str,comps[0],comps[1]);
                    if (SettingsScript.Instance.Vars.Contains(comps[0]))
                    {
                        Debug.LogFormat("updating variable `{0}` to value `{1}`",comps[0],comps[1]);
                        Debug.Log(SettingsScript.Instance.Vars[comps[0]].GetType());
                        // The type of the value already stored picks the parser, so a variable
                        // keeps its type. Entries of any other type are left unchanged, and names
                        // not found in Vars are skipped without a message.
                        switch (SettingsScript.Instance.Vars[comps[0]].GetType().ToString())
                        {
                            case "System.Single":
                                float res;
                                // Trimming U+200B removes zero-width spaces at either end of the
                                // value, which TryParse would otherwise reject. On a parse failure
                                // the old value stays.
                                if (float.TryParse(comps[1].Trim('\u200b'), out res))
                                {
                                    SettingsScript.Instance.Vars[comps[0]] = res;
                                }
                                else
                                {
                                    Debug.Log("ERROR PARSING INPUTTED VALUE");
                                }
                                break;
                            case "System.Int32":
                                int res2;
                                if (int.TryParse(comps[1].Trim('\u200b'), out res2))
                                {
                                    SettingsScript.Instance.Vars[comps[0]] = res2;
                                }
                                else
                                {
                                    Debug.Log("ERROR PARSING INPUTTED VALUE");
                                }
                                break;
                            case "System.Boolean":
                                bool res3;
                                // bool.TryParse accepts "true" or "false" in any letter case, but
                                // not 1 or 0.
                                if (bool.TryParse(comps[1].Trim('\u200b'), out res3))
                                {
                                    SettingsScript.Instance.Vars[comps[0]] = res3;
                                }
                                else
                                {
                                    Debug.Log("ERROR PARSING INPUTTED VALUE");
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Reached for three or more components that are not a load command, e.g.
                    // "speed 1 2".
                    Debug.LogFormat("error: 2 arguments were not supplied. command: `{0}`",str);
                }
            }
        }
        MainMenu.GetComponent<MainMenuScript>().updatePresetText();
        GetComponent<TMP_InputField>().text = "";
    }
}
