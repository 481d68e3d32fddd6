/*
 * Drives the intro scene. It loads game data, shows whether a save was found, and reloads settings
 * defaults and controls. A two-word command line can load a named controls, world or preset JSON
 * file, and afterwards the status text and settings are refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class IntroController : MonoBehaviour
{
    public GameObject levelLoader;
    public TextMeshProUGUI textSaveStatus;
    public TextMeshProUGUI commandLine;
    // Start is called before the first frame update
    void Start()
    {
        dataManager.Instance.LoadGameData("default","default","default");
        // Runs after LoadGameData so the status text reflects the save that was just loaded.
        UpdateText();
        SettingsScript.Instance.LoadDefaults();
        SettingsScript.Instance.LoadControls();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("space")) {
        }
    }

    public void StartGame(){
        StartCoroutine(LoadScene("levelSelect"));
    }

    public void UpdateText(){
        // A "fresh" save shows the no-save message and returns early. Any other status shows the
        // save's run count.
        if(dataManager.Instance.activeSave.status == "fresh"){
            textSaveStatus.text = "Save Data: NO SAVE FOUND (Fresh Save created)";
            return;
        }
        textSaveStatus.text = "Save Data: FOUND (" + dataManager.Instance.activeSave.runCount + " runs)";
    }

    public void submitCommandLine(){
        bool debug = false;
        // Lowercases the text, strips zero-width spaces and splits on single spaces. For example,
        // "world  a" with a double space gives three parts and is rejected.
        var commandSplit = commandLine.text.ToLower().Replace("\u200B", "").Split(' ');
        if(commandSplit.Length != 2){
            Debug.LogWarning("Input Line requires 2 arguments: <fileType> <fileName>");
            return;
        }
        // An unknown first word loads nothing, but the refresh below still runs.
        if(commandSplit[0] == "controls"){
            if(debug) Debug.Log("Terminal Input: Change controls");
            dataManager.Instance.LoadPlayerJSONFile("controls", commandSplit[1]);
        }
        else if(commandSplit[0] == "world"){
            if(debug) Debug.Log("Terminal Input: Change world json");
            dataManager.Instance.LoadPlayerJSONFile("world", commandSplit[1]);
        }
        else if(commandSplit[0] == "preset"){
            if(debug) Debug.Log("Terminal Input: Change preset json");
            dataManager.Instance.LoadPlayerJSONFile("preset", commandSplit[1]);
        }
        UpdateText();
        SettingsScript.Instance.LoadDefaults();
        SettingsScript.Instance.LoadControls();
    }
    
	IEnumerator LoadScene(string scene){
		levelLoader.GetComponent<LevelLoader>().LoadLevel(scene);
		// LoadLevel already started the transition, so this wait has nothing after it.
		yield return new WaitForSeconds(1f);
	}   
}
