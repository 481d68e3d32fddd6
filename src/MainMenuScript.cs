/*
 * Loads preset text files into SettingsScript.Instance.Vars, a table keyed by name, and
 * currentVariables, the names in first-seen order. It shows them as pages of "name - value" lines
 * that cycle with the arrow keys. loadPreset maps a name to one of five files. loadPresetFile
 * parses a file and can merge in the default file first. After each load the page text is rebuilt
 * from the shared collections.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class MainMenuScript : MonoBehaviour
{ 

    public TextAsset filePresetDefault;
    public TextAsset filePreset1;
    public TextAsset filePreset2;
    public TextAsset filePreset3;
    public TextAsset filePreset4;
    
    public TextMeshProUGUI textPresetContents;
    public int page ;
    public int maxPage;
    public int itemsPerPage ;
    public TextMeshProUGUI textCurrentPresetLabel;

    // Start is called before the first frame update
    void Start()
    {
        page = 0;
        // A placeholder only; updatePresetText recomputes maxPage from the variable count.
        maxPage = 3;
        itemsPerPage = 15;
        textCurrentPresetLabel.text = "Current Preset: Default";
        loadPresetFile(filePresetDefault,true);
        updatePresetText();
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame so the cursor stays usable even if another script locks it.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            page--;
            // Left from page 0 wraps to the last page, and right past the last page wraps to 0.
            if (page < 0)
            {
                page = maxPage;
            }
            updatePresetText();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            page++;
            if (page > maxPage)
            {
                page = 0;
            }
            updatePresetText();
        }
    }

    public void PlayGame ()
    {
        // Next scene in build settings
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void updatePresetText() {

        // Integer division over the last setting's index. For example, 30 variables at 15 per page
        // give pages 0 and 1.
        maxPage = (int)Mathf.Floor((SettingsScript.Instance.currentVariables.Count - 1) / itemsPerPage);
        Debug.LogFormat("max page: {0}", maxPage);
        textPresetContents.text = "page " + page + "/" + maxPage + "\n\n";
        // Covers indexes page*15 through page*15+14. For example, page 1 of 20 variables shows
        // indexes 15–19 and then stops at the end of the list.
        for (int i = page * itemsPerPage; i <= page * itemsPerPage + (itemsPerPage-1); i++) {
            if (SettingsScript.Instance.currentVariables.Count <= i) { break; }
            textPresetContents.text += SettingsScript.Instance.currentVariables[i];
            textPresetContents.text += " - ";
            textPresetContents.text += SettingsScript.Instance.Vars[SettingsScript.Instance.currentVariables[i]];
            textPresetContents.text += "\n";
        }
    }

    public void loadPreset(string preset) {
        Debug.LogFormat("load preset: {0}", preset);
        Debug.Log(preset);
        // Drops the argument's last character before matching, so "preset2" followed by one extra
        // character selects preset 2. An empty argument makes Remove throw.
        preset = preset.Remove(preset.Length - 1, 1);
        switch (preset) {
            case "default":
                loadPresetFile(filePresetDefault, true);
                textCurrentPresetLabel.text = "Current Preset: Default";
                break;
                
            case "preset1":
                loadPresetFile(filePreset1, true);
                textCurrentPresetLabel.text = "Current Preset: 1";
                break;

            case "preset2":
                loadPresetFile(filePreset2, true);
                textCurrentPresetLabel.text = "Current Preset: 2";
                break;

            case "preset3":
                loadPresetFile(filePreset3, true);
                textCurrentPresetLabel.text = "Current Preset: 3";
                break;

            case "preset4":
                loadPresetFile(filePreset4, true);
                textCurrentPresetLabel.text = "Current Preset: 4";
                break;

            default:
                // An unmatched name changes nothing, but the page text is still rebuilt.
                Debug.Log("no match");
                break;
        }
        updatePresetText();
    }

    public void loadPresetFile(TextAsset file, bool clear) {

        Debug.Log("loading preset");
        // Splits on newline characters only. Each line is then split on commas into key and value.
        var lines = file.text.Split("\n"[0]);
        var type = 0;
        
        // With clear set, the file replaces all values. Without it, the file's values merge into
        // the existing ones.
        if(clear) {//completely recreate the preset values
            SettingsScript.Instance.Vars.Clear();
            SettingsScript.Instance.currentVariables.Clear();
        }

        for(int i = 0; i < lines.Length; i++) {
            
            var line = lines[i];
            var split = lines[i].Split(","[0]);
           
            
            // Empty lines, such as the one after a trailing newline, are skipped.
            if(line.Length == 0 || line[0] == '{') continue;
            // Each closing brace starts the next section: 0 is the header, 1 holds floats and 2
            // holds booleans.
            if(line[0] == '}') {type++; 
                continue;
            }
            if (type == 0 ) {
                // Header lines never reach the value parsing below.
                if (split[0] == "name") continue;

                if(split[0] == "dependent") {
                    Debug.Log("match dependent");
                    // The default file is merged without clearing at the point the header names
                    // it. The typed sections of this file come later, so their values overwrite
                    // the defaults.
                    loadPresetFile(filePresetDefault,false);
                }
                continue;
            }

            // A key already present keeps its place in currentVariables and has only its value
            // replaced.
            if(SettingsScript.Instance.Vars.ContainsKey(split[0])) {
                Debug.LogFormat("UPDATED hashtable: {0} = {1}, previously {2}", split[0], split[1], SettingsScript.Instance.Vars[split[0]]);
                switch(type) {
                    case 0:
                        break;
                    case 1:
                        // Invariant culture makes "0.5" parse the same on any system locale.
                        SettingsScript.Instance.Vars[split[0]] = float.Parse(split[1], CultureInfo.InvariantCulture);
                        break;
                    case 2:
                        SettingsScript.Instance.Vars[split[0]] = bool.Parse(split[1]);
                        break;
                    default:
                        break;
                }
            } else {
                Debug.Log("else");
                // A new key is appended, so the page order follows the order in which keys are
                // first read.
                SettingsScript.Instance.currentVariables.Add(split[0]);
                switch(type) {
                    case 0:
                        SettingsScript.Instance.Vars.Add(split[0], int.Parse(split[1]));
                        break;
                    case 1:
                        // Value lines need a comma, or split[1] is out of range.
                        SettingsScript.Instance.Vars.Add(split[0], float.Parse(split[1], CultureInfo.InvariantCulture));
                        break;
                    case 2:
                        SettingsScript.Instance.Vars.Add(split[0], bool.Parse(split[1]));
                        break;
                    }

                Debug.LogFormat("ADDED to hashtable: {0} = {1}", split[0],split[1]);

            }
        }

        
    }
}
