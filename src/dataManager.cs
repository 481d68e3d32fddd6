/*
 * Loads the game's world, preset and controls JSON from bundled text assets or from files in the
 * persistent data folder. It strips line comments from the text and fills serializable data
 * classes with Unity's JsonUtility. Control names are turned into KeyCodes through a fixed name
 * table, so other scripts read keys from one dictionary. LoadGameData has to run before the save
 * is touched, because it builds the save path from the first preset's versionNumber and then loads
 * or creates the XML save.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using TMPro;

[System.Serializable] public class LevelClass {                   //A class for the level JSON objects (index, presets and score objects)
  public int levelid;
  /// <summary>
  /// Matched against a point's index to place the level on the map; presetName is what the map
  /// passes on when the level is started.
  /// </summary>
  public int pointIndex;
  public int presetIndex;
  public string presetName;
  public string displayName;
  public string description;
  public string type;
}

[System.Serializable] public class PointClass {
  public Vector3 location;
  public int index;
  /// <summary>
  /// Neighbour indices read by the level select map in the order up (+Z), left (-X), down (-Z),
  /// right (+X); 0 means no path that way, so a point with index 0 can never be reached through a
  /// path.
  /// </summary>
  public int[] paths;
}

[System.Serializable] public class PresetGroupClass {
  public string presetGroupName;
  public List<PresetClass> presets;
}

[System.Serializable] public class PresetClass {
  public string name;
  public string dependent;
  public ScoreClass score;

  public VarsClass vars;
  public List<SpawnObjectElement> spawns;

  /// <summary>
  /// Starts with empty vars and spawns so a preset built here has usable lists even if the JSON
  /// leaves those sections out.
  /// </summary>
  public PresetClass() {
    vars = new VarsClass();
    spawns = new List<SpawnObjectElement>();
  }

  /// <summary>
  /// Needs score set and currentPhase between 0 and phases.Count - 1, otherwise the lookup throws.
  /// </summary>
  public string GetPhaseMode() => score.phases[score.currentPhase].mode;
}

[System.Serializable] public class SpawnObjectElement {
  public string name;
  public string tag;

  //spawn vars
  public VarsClass vars;
  
  public SpawnObjectElement() {
    vars = new VarsClass();
  }
}

/// <summary>
/// Named values as label/value pairs in three typed lists; callers find a value by label, as
/// LoadGameData does for "versionNumber", and Find returns the first match when a label repeats.
/// </summary>
[System.Serializable] public class VarsClass {
  //List of floats
  public List<FloatElement> f;
  public List<StringElement> s;
  public List<BoolElement> b;

  public VarsClass(){
    f = new List<FloatElement>();
    s = new List<StringElement>();
    b = new List<BoolElement>();
  }
}

[System.Serializable] public class StringElement {
  public string label;
  public string value;

  public StringElement(string label, string value) {
    this.label = label;
    this.value = value;
  }
}

[System.Serializable] public class FloatElement {
  public string label;
  public float value;

  public FloatElement(string label, float value) {
    this.label = label;
    this.value = value;
  }
}

[System.Serializable] public class BoolElement {
  public string label;
  public bool value;
  public BoolElement(string label, bool value) {
    this.label = label;
    this.value = value;
  }
}

[System.Serializable] public class ScoreClass {
  public float initialScore;
  public int currentPhase;

  public List<ScorePhaseClass> phases;
}

[System.Serializable] public class ScorePhaseClass {
  public string mode;
  public float duration;
  public bool countBackwards;
  public List<string> tags;

  public List<VarsClass> varChanges;
}

/// <summary>
/// Awake keeps the first instance alive across scenes and destroys the GameObject of any later
/// copy.
/// </summary>
public class dataManager : MonoBehaviour {
  public SaveDataClass activeSave;


  public LevelClass levelObject;
  public PresetGroupClass presetObject;
  public WorldClass worldObject;
  

  public ControlsClassRaw controlsObjectRaw;
  public Dictionary<string,KeyCode> controlsDict;

  public TextAsset levelsJSON;   //of type textasset
  public TextAsset presetsJSON;  //of type textasset
  public TextAsset controlsJSON; //of type textaset

  public TextMeshProUGUI textPresetStatus;
  public TextMeshProUGUI textLevelStatus;
  public TextMeshProUGUI textControlsStatus;

  private string playerDataFile;

  public Dictionary<string, KeyCode> keyCodes;

  public static dataManager Instance { get; private set; }

  private void Awake()
  {
    if (Instance == null) {
      Instance = this;
      DontDestroyOnLoad(gameObject);
    }
    else {
      Destroy(gameObject);
    }

    // Key names allowed in controls data; lookup is case-sensitive, so "space" or "a" are not
    // found, digit names mean the top-row keys and NumPad names the keypad.
    keyCodes = new Dictionary<string, KeyCode>() {
        { "A", KeyCode.A },
        { "B", KeyCode.B },
        { "C", KeyCode.C },
        { "D", KeyCode.D },
        { "E", KeyCode.E },
        { "F", KeyCode.F },
        { "G", KeyCode.G },
        { "H", KeyCode.H },
        { "I", KeyCode.I },
        { "J", KeyCode.J },
        { "K", KeyCode.K },
        { "L", KeyCode.L },
        { "M", KeyCode.M },
        { "N", KeyCode.N },
        { "O", KeyCode.O },
        { "P", KeyCode.P },
        { "Q", KeyCode.Q },
        { "R", KeyCode.R },
        { "S", KeyCode.S },
        { "T", KeyCode.T },
        { "U", KeyCode.U },
        { "V", KeyCode.V },
        { "W", KeyCode.W },
        { "X", KeyCode.X },
        { "Y", KeyCode.Y },
        { "Z", KeyCode.Z },

        { "0", KeyCode.Alpha0 },
        { "1", KeyCode.Alpha1 },
        { "2", KeyCode.Alpha2 },
        { "3", KeyCode.Alpha3 },
        { "4", KeyCode.Alpha4 },
        { "5", KeyCode.Alpha5 },
        { "6", KeyCode.Alpha6 },
        { "7", KeyCode.Alpha7 },
        { "8", KeyCode.Alpha8 },
        { "9", KeyCode.Alpha9 },

        { "NumPad0", KeyCode.Keypad0 },
        { "NumPad1", KeyCode.Keypad1 },
        { "NumPad2", KeyCode.Keypad2 },
        { "NumPad3", KeyCode.Keypad3 },
        { "NumPad4", KeyCode.Keypad4 },
        { "NumPad5", KeyCode.Keypad5 },
        { "NumPad6", KeyCode.Keypad6 },
        { "NumPad7", KeyCode.Keypad7 },
        { "NumPad8", KeyCode.Keypad8 },
        { "NumPad9", KeyCode.Keypad9 },

        { "Space", KeyCode.Space },
        { "Escape", KeyCode.Escape }
        };
  }

  /// <summary>
  /// Each argument is either the literal "default", which reads the matching bundled TextAsset, or
  /// the JSON text itself. Each data set is overwritten into a fresh object, so fields the new JSON
  /// omits keep constructor defaults rather than earlier values.
  /// </summary>
  public void LoadGameData(string controlsText, string worldText, string presetText) {
    String s; 

    //Load WORLD .JSON

    worldObject = new WorldClass();
    if (worldText == "default") {
      s = ReadFromFile(levelsJSON);
    }
    else {
      s = worldText;
    }
    s = stripComments(s);
    JsonUtility.FromJsonOverwrite(s, worldObject);







    //Load PRESET .JSON

    presetObject = new PresetGroupClass();
    if (presetText == "default") {
      s = ReadFromFile(presetsJSON);
    }
    else {
      s = presetText;
    }
    s = stripComments(s);
    JsonUtility.FromJsonOverwrite(s, presetObject);




    //Load CONTROLS .JSON

    controlsObjectRaw = new ControlsClassRaw();
    if (controlsText == "default") {
      s = ReadFromFile(controlsJSON);
    }
    else {
      s = controlsText;
    }
    Debug.Log(s);
    s = stripComments(s);
    Debug.LogFormat("`{0}`" , s);

    // Remove any leading/trailing whitespace and unwanted characters
    s = s.Trim().Replace("\n", "").Replace("\r", "").Replace("\u200B", ""); //modified to remove zero-width space character

    JsonUtility.FromJsonOverwrite(s, controlsObjectRaw);


    // Has to follow the controls parse, since it rebuilds controlsDict from the new names.
    UpdateControls();



    Debug.Log("Loaded game data");

    //Initialize the save file..... after preset loads.... bad code
    String path = Application.persistentDataPath;
    // Needs the presets loaded above: if the first preset's float "versionNumber" is 3, the save
    // is "<persistentDataPath>/3.save". Without that label Find returns null and this line throws.
    playerDataFile = path + "/" + presetObject.presets[0].vars.f.Find(x => x.label == "versionNumber").value.ToString() + ".save"; 

    LoadPlayerData();
  }

  //string type is 'world' or 'preset' or 'controls'
  public void LoadPlayerJSONFile(string type, string fileName) {
    // Loads one player-supplied data set, chosen by type, from the persistent data folder and
    // shows the file name on the matching status label. ".json" is appended unless the name
    // already contains it anywhere. A missing file only logs a warning and keeps the previous
    // data; an unrecognised type reads the file but changes nothing.
    bool debug = true;
    if (debug) {
      Debug.LogFormat("Loading player JSON file: `{0}`", fileName);
    }

    string path = Application.persistentDataPath;
    string pathFileName;
    if (fileName.Contains(".json")) {
      pathFileName = path + "/" + fileName;
    } else {
      pathFileName = path + "/" + fileName + ".json";
    }

    if (debug) {
      Debug.LogFormat("path: `{0}`", pathFileName);
    }

    if (File.Exists(pathFileName)) {

      string dataAsJson = stripComments(File.ReadAllText(pathFileName));

      if (type == "controls") {
        controlsObjectRaw = new ControlsClassRaw();
        JsonUtility.FromJsonOverwrite(dataAsJson, controlsObjectRaw);

        UpdateControls();
        
        if (debug) {
          Debug.LogFormat("Controls File Loaded... (Move Controls: {0} {1} {2} {3})",
              controlsObjectRaw.keyUp,
              controlsObjectRaw.keyLeft,
              controlsObjectRaw.keyDown,
              controlsObjectRaw.keyRight);
        }
        if (fileName.Contains(".json")) {
          this.textControlsStatus.text = "CONTROLS DATA: " + fileName;
        } else {
          this.textControlsStatus.text = "CONTROLS DATA: " + fileName + ".json";
        }
        return;
      } else if (type == "world") {
        // Replacing the world or presets here leaves playerDataFile as LoadGameData set it.
        worldObject = new WorldClass();

        JsonUtility.FromJsonOverwrite(dataAsJson, worldObject);
        if (debug) {
          Debug.LogFormat("World File Loaded... (Name: {0}) (#Levels: {1}) (#Points: {2})",
                  worldObject.worldName, worldObject.levels.Count, worldObject.points.Count);
        }
        if (fileName.Contains(".json")) {
          this.textLevelStatus.text = "LEVELS DATA: " + fileName;
        } else {
          this.textLevelStatus.text = "LEVELS DATA: " + fileName + ".json";
        }
        return;
      } else if (type == "preset") {
        presetObject = new PresetGroupClass();

        JsonUtility.FromJsonOverwrite(dataAsJson, presetObject);
        if (debug) {
          Debug.LogFormat("Preset File Loaded... (Name: {0}) (#Presets: {1})",
                  presetObject.presetGroupName, presetObject.presets.Count);
        }
      if (fileName.Contains(".json")) {
        this.textPresetStatus.text = "PRESET DATA: " + fileName;
      } else {
        this.textPresetStatus.text = "PRESET DATA: " + fileName + ".json";
      }
        return;
       }
    } else {
      Debug.LogWarning("The JSON file was NOT found");
    }
  }

  /// <summary>
  /// Needs playerDataFile from LoadGameData. An existing save is read as XML and marked "loaded"; a
  /// missing one is filled from defaults, marked "fresh" and written at once.
  /// </summary>
  public void LoadPlayerData()
  {
    Debug.Log("Loading player data:");
    if (File.Exists(playerDataFile))
    {
      XmlSerializer serializer = new XmlSerializer(typeof(SaveDataClass));
      FileStream stream = new FileStream(playerDataFile, FileMode.Open);

      try {
        activeSave = serializer.Deserialize(stream) as SaveDataClass;
      } finally {
        stream.Close();
      }
      Debug.LogFormat("\tFile found, loaded (version {0})", activeSave.versionNumber);


      // Raised in memory only; it reaches disk on the next SavePlayerData.
      activeSave.runCount += 1;
      activeSave.status = "loaded";


        
    }
    else
    {
      Debug.LogWarning("\tSave file NOT found");

      // The float is truncated by the cast, so 2.9 becomes version 2.
      activeSave.versionNumber = (int) presetObject.presets[0].vars.f.Find(x => x.label == "versionNumber").value; 
      activeSave.runCount = 0;


      activeSave.indexPointCurrent = 0;


      //create a save file
      activeSave.status = "fresh";

      SavePlayerData();

      Debug.Log("\tNew save file created and loaded.");
    }
  }

  public void SavePlayerData()
  {
    XmlSerializer serializer = new XmlSerializer(typeof(SaveDataClass));
    // FileMode.Create truncates any existing save, so the file holds only the current activeSave.
    FileStream stream = new FileStream(playerDataFile, FileMode.Create);
    serializer.Serialize(stream, activeSave);
    stream.Close();

    Debug.Log("Saved player data");
  }

  string ReadFromFile(TextAsset textAssetFile)
  {
    return textAssetFile.text;
  }

  /// <summary>
  /// Drops everything from the first "//" on each line, trims each line and joins them with no
  /// separator. For example `  "keyUp": "W", // move` followed by `  "keyDown": "S"` becomes
  /// `"keyUp": "W","keyDown": "S"`.
  /// </summary>
  public string stripComments(string input) {
    string output = "";

    string[] lines = input.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

    foreach (var line in lines)
    {
      if (line.Contains("//"))
      {
        string[] new_line = line.Split(new[] { "//" }, StringSplitOptions.None);
        output += new_line[0].Trim();
      }
      else
      {
        output += line.Trim();
      }
    }
    // Remove any leading/trailing whitespace and unwanted characters
    return output.Trim().Replace("\n", "").Replace("\r", "");

  }

  /// <summary>
  /// Looks up each control name in controlsObjectRaw in keyCodes and stores the KeyCode under a
  /// fixed key such as "keyUp", which the level select map reads with Input.GetKey. Every name has
  /// to be a key of keyCodes; any other name, or null, makes the dictionary indexer throw.
  /// </summary>
  public void UpdateControls() {
    Debug.Log(controlsObjectRaw.keyUp);
    Debug.Log(keyCodes[controlsObjectRaw.keyUp].GetType());
    // Create and populate the controlsDict dictionary

    controlsDict = new Dictionary<string, KeyCode>();
    controlsDict["keyUp"] = keyCodes[controlsObjectRaw.keyUp];
    controlsDict["keyDown"] = keyCodes[controlsObjectRaw.keyDown];
    controlsDict["keyLeft"] = keyCodes[controlsObjectRaw.keyLeft];
    controlsDict["keyRight"] = keyCodes[controlsObjectRaw.keyRight];
    controlsDict["keyJump"] = keyCodes[controlsObjectRaw.keyJump];
    controlsDict["keyOptionsMenu"] = keyCodes[controlsObjectRaw.keyOptionsMenu];
    controlsDict["keyEscapeButton"] = keyCodes[controlsObjectRaw.keyEscapeButton];
    controlsDict["keyButton1"] = keyCodes[controlsObjectRaw.keyButton1];
    controlsDict["keyButton2"] = keyCodes[controlsObjectRaw.keyButton2];
    controlsDict["keyButton3"] = keyCodes[controlsObjectRaw.keyButton3];
    controlsDict["keyButton4"] = keyCodes[controlsObjectRaw.keyButton4];
  }
}
