/*
 * Singleton that survives scene loads and holds the active preset: merged variables, spawn object
 * settings and score phases, built from presets held by dataManager. loadPresetJSON rebuilds the
 * spawn slots, may layer the default preset first, takes the preset's score, merges its vars and
 * spawn vars, then the chosen phase's changes, so later layers override earlier ones.
 * UpdateCheckVars does each merge by label, and GetCalculation derives values such as world size
 * from the merged vars.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SettingsScript : MonoBehaviour
{
    public PresetClass currPreset;
    public Hashtable Vars = new Hashtable();

    public List<string> currentVariables = new List<string>();
    public Dictionary<string, SpawnObjectElement> defaultSpawnObjects;

    public static SettingsScript Instance { get; private set; }

    /// <summary>
    /// The first instance becomes Instance and is kept across scenes; any later copy destroys its
    /// own object.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            defaultSpawnObjects = new Dictionary<string, SpawnObjectElement>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        currPreset = new PresetClass();
    }

    public void clearVariables()
    {
        Instance.Vars.Clear();
        Instance.currentVariables.Clear();
        Instance.currPreset = new PresetClass();
    }

    public void loadPresetJSONString(string json, bool clear)
    {
        if (clear)
        {
            Instance.Vars.Clear();
            Instance.currentVariables.Clear();
        }
    }

    /// <summary>
    /// Merges the named preset's vars into currPreset.vars and takes its score. For each entry of
    /// spawnsToLoad, it copies the name, tag and vars of the same-named spawn into
    /// currPreset.spawns at that index. The slots must already exist with vars, and every name must
    /// exist in that preset, since Find otherwise returns null.
    /// </summary>
    public void loadDefaultJSON(string groupName, string presetName, List<SpawnObjectElement> spawnsToLoad)
    {
        Debug.LogFormat("Loading default: `{0}.{1}`", groupName, presetName);

        if (!dataManager.Instance.presetObject.presets.Exists(x => x.name == presetName))
        {
            Debug.LogWarning("Default Preset NOT found!");
            return;
        }

        PresetClass newPreset = dataManager.Instance.presetObject.presets.Find(x => x.name == presetName);

        UpdateCheckVars(currPreset.vars, newPreset.vars);
        currPreset.score = newPreset.score;

        Debug.Log(spawnsToLoad.Count);
        for (int j = 0; j <= spawnsToLoad.Count - 1; j++) // check 1-to-1 map for given spawns
        {
            SpawnObjectElement currSpawn = newPreset.spawns.Find(x => x.name == spawnsToLoad[j].name);

            //load in modified default spawnObject
            currPreset.spawns[j].name = currSpawn.name;
            currPreset.spawns[j].tag = currSpawn.tag;
            Debug.Log(currPreset.spawns[j].tag);

            UpdateCheckVars(currPreset.spawns[j].vars, currSpawn.vars);
        }
    }

    public void loadPresetJSON(string groupName, string presetName, int phase, bool clear)
    {
        Debug.LogFormat("Loading preset: `{0}.{1}` at phase {2} (clear: {3})", groupName, presetName, phase, clear);

        if (!dataManager.Instance.presetObject.presets.Exists(x => x.name == presetName))
        {
            Debug.LogWarning("Preset NOT found!");
            return;
        }

        // With clear off, the existing vars are kept and the new values merged over them; the
        // spawn list is rebuilt either way.
        if (clear)
        {
            Instance.Vars.Clear();
            Instance.currentVariables.Clear();
            Instance.currPreset = new PresetClass();
        }

        PresetClass newPreset = dataManager.Instance.presetObject.presets.Find(x => x.name == presetName);
        Debug.LogFormat("Preset data found `{0}`", newPreset.name);
        Debug.LogFormat("Length Spawns: {0}", newPreset.spawns.Count);

        currPreset.name = newPreset.name;
        currPreset.dependent = newPreset.dependent; //store the current preset dependencies

        //set default parameters for spawns
        currPreset.spawns = new List<SpawnObjectElement>();
        // One empty slot per spawn, each with its own VarsClass, so the later merges can fill the
        // slots by index.
        for (int i = 0; i <= newPreset.spawns.Count - 1; i++)
        {
            SpawnObjectElement temp = new SpawnObjectElement();
            temp.vars = new VarsClass();
            currPreset.spawns.Add(temp);
        }

        // The default layer is merged before this preset's values, so any label both define ends
        // with this preset's value.
        if (newPreset.dependent != "none")
        {
            loadDefaultJSON(dataManager.Instance.presetObject.presetGroupName, "default", newPreset.spawns);
        }

        //score object is unique and set every time new preset is loaded; (store multiple scorepresets and new score object is always stored)
        if (newPreset.score != null)
        {
            currPreset.score = newPreset.score;
        }
        else
        {
            Debug.LogWarning("No score object found in preset");
        }
        currPreset.score.currentPhase = phase;

        UpdateCheckVars(currPreset.vars, newPreset.vars);

        List<string> currSpawnTags = new List<string>();
        for (int j = 0; j <= newPreset.spawns.Count - 1; j++) // check 1-to-1 map for given spawns
        {
            SpawnObjectElement currSpawn = newPreset.spawns[j];
            currSpawnTags.Add(currSpawn.tag);

            //load in modified default spawnObject
            currPreset.spawns[j].name = currSpawn.name;
            currPreset.spawns[j].tag = currSpawn.tag;
            UpdateCheckVars(currPreset.spawns[j].vars, currSpawn.vars);
        }

        //update, phase specific
        for (int i = 0; i <= currPreset.score.phases[phase].varChanges.Count - 1; i++)
        {
            // tags[i] names the target of varChanges[i]: "self" is the preset vars, and a spawn
            // tag is the first spawn with that tag. Any other tag leaves targetVar as the
            // VarsClass made here, so neither the preset nor a spawn changes.
            VarsClass targetVar = new VarsClass();
            Debug.Log(currPreset.score.phases[phase].tags[i]);
            if (currPreset.score.phases[phase].tags[i] == "self")
            {
                Debug.Log("Target is self");
                targetVar = currPreset.vars;
            }
            else if (currSpawnTags.Contains(currPreset.score.phases[phase].tags[i]))
            {
                Debug.LogFormat("Target is SpawnObject {0}", currPreset.score.phases[phase].tags[i]);
                targetVar = currPreset.spawns.Find(x => x.tag == currPreset.score.phases[phase].tags[i]).vars;
            }
            UpdateCheckVars(targetVar, currPreset.score.phases[phase].varChanges[i]);
        }
    }

    /// <summary>
    /// Upserts each float, string and bool entry by label: an existing label takes the new value,
    /// and a missing one is added as a new element. Labels found only in target stay. Example:
    /// target speed 5 with update speed 7, jump 3 gives speed 7 and adds jump 3 (1 update, 1 add).
    /// </summary>
    public void UpdateCheckVars(VarsClass target, VarsClass update)
    {

        int numUpdates = 0;
        int numAdds = 0;

        //if current var is already defined, change its value, else create it
        //duplicated code for the 3 types of vars
        foreach (FloatElement floatElem in update.f)
        {
            if (target.f.Exists(x => x.label == floatElem.label))
            {
                target.f.Find(x => x.label == floatElem.label).value = floatElem.value;
                numUpdates++;
            }
            else
            {
                target.f.Add(new FloatElement(floatElem.label, floatElem.value));
                numAdds++;
            }
        }

        foreach (StringElement stringElem in update.s)
        {
            if (target.s.Exists(x => x.label == stringElem.label))
            {
                target.s.Find(x => x.label == stringElem.label).value = stringElem.value;
                numUpdates++;
            }
            else
            {
                target.s.Add(new StringElement(stringElem.label, stringElem.value));
                numAdds++;
            }
        }

        foreach (BoolElement boolElem in update.b)
        {
            if (target.b.Exists(x => x.label == boolElem.label))
            {
                target.b.Find(x => x.label == boolElem.label).value = boolElem.value;
                numUpdates++;
            }
            else
            {
                target.b.Add(new BoolElement(boolElem.label, boolElem.value));
                numAdds++;
            }
        }

        Debug.LogFormat("Var Update check complete: {0} updates, {1} adds", numUpdates, numAdds);
    }

    /// <summary>
    /// Returns a boxed value that callers cast. In "tiles" ground mode worldSize is tileSize *
    /// numberOfTiles (4 and 10 give 40), otherwise groundModelSize. scoreMode returns the current
    /// phase's mode, and any other name falls back to the tile product.
    /// </summary>
    public object GetCalculation(string calculation)
    {
        if (calculation == "worldSize")
        {
            if (currPreset.vars.s.Find(x => x.label == "groundMode").value == "tiles")
            {
                return currPreset.vars.f.Find(x => x.label == "tileSize").value * currPreset.vars.f.Find(x => x.label == "numberOfTiles").value;
            }
            else
            {
                return currPreset.vars.f.Find(x => x.label == "groundModelSize").value;
            }
        }
        else if (calculation == "scoreMode")
        {
            return currPreset.score.phases[currPreset.score.currentPhase].mode;
        }
        else
        {
            return currPreset.vars.f.Find(x => x.label == "tileSize").value * currPreset.vars.f.Find(x => x.label == "numberOfTiles").value;
        }
    }

    /// <summary>
    /// Rebuilds the name-keyed defaults from the first preset's spawns. Dictionary.Add throws on a
    /// repeated name, and the logs below need "basicWalls" and "crusher" entries.
    /// </summary>
    public void LoadDefaults()
    {
        defaultSpawnObjects.Clear();
        foreach (SpawnObjectElement spawn in dataManager.Instance.presetObject.presets[0].spawns)
        {
            defaultSpawnObjects.Add(spawn.name, spawn);
        }

        Debug.Log(defaultSpawnObjects["basicWalls"].name);
        Debug.Log(defaultSpawnObjects["crusher"].vars.b[0].label);
        Debug.Log(defaultSpawnObjects["crusher"].vars.f[0].label);
    }

    public void LoadControls()
    {
       
    }
}
