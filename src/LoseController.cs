/*
 * Runs on the lose screen. On start it frees the cursor and records the run in the active save: it
 * bumps or creates the entry for the current level index, keeps the higher of the old best and
 * finalScore, then saves. The score is redrawn each frame. Replay reloads the current preset and
 * opens "sss", and options opens "levelSelect".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LoseController : MonoBehaviour
{
    public TextMeshProUGUI textScore;
    public GameObject levelLoader;

    // Start is called before the first frame update
    void Start()
    {
        this.enabled=true;
        Cursor.visible=true;
        Cursor.lockState = CursorLockMode.None;

        if(dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == dataManager.Instance.activeSave.indexLevelCurrent)){
            //ie data stuff if on existing level
            Debug.Log("Level played, updating data");
            var thislevel = dataManager.Instance.activeSave.levelProgress.Find(x => x.levelid == dataManager.Instance.activeSave.indexLevelCurrent);
            
            thislevel.numRuns++;
            // Vars["finalScore"] must hold a boxed float, or the cast throws.
            if ( thislevel.personalBest < (float)SettingsScript.Instance.Vars["finalScore"] ) {
                thislevel.personalBest = (float)SettingsScript.Instance.Vars["finalScore"];
            }
        }
        else{//if on new level
            Debug.Log("Level save not found, creating");
            SaveDataLevelElement newLevelElement = new SaveDataLevelElement();
            // A new level entry starts with one run, and this run's score becomes its best.
            newLevelElement.numRuns = 1;
            newLevelElement.personalBest = (float)SettingsScript.Instance.Vars["finalScore"];
            newLevelElement.levelid = dataManager.Instance.activeSave.indexLevelCurrent;
            dataManager.Instance.activeSave.levelProgress.Add(newLevelElement);
        }
        dataManager.Instance.SavePlayerData();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows three decimals, for example 12.5 becomes "12.500".
        textScore.SetText(((float)SettingsScript.Instance.Vars["finalScore"]).ToString("F3"));
    }

    public void PlayGame()
    {
        // Disabling stops Update from redrawing the score during the transition.
        this.enabled=false;
        // ReloadPreset runs up to its yield inside StartCoroutine, so the preset reloads before
        // the scene transition starts.
        StartCoroutine(ReloadPreset());
        StartCoroutine(LoadSceneTransition("sss"));
    }
    IEnumerator ReloadPreset(){
        SettingsScript.Instance.loadPresetJSON(dataManager.Instance.presetObject.presetGroupName,SettingsScript.Instance.currPreset.name, 0, true);
        yield return null;
    }
    IEnumerator LoadSceneTransition(string scene) {
        levelLoader.GetComponent<LevelLoader>().LoadLevel(scene);
        yield return null;
    }

    public void OpenOptions() {
        // Leaves the preset as it is, unlike PlayGame.
        StartCoroutine(LoadSceneTransition("levelSelect"));
    }
}
