using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System;
using TMPro;

public class levelSelectScript : MonoBehaviour
{

  public List<Vector3> target;
  public float speed;

  public TextMeshPro textLevelTitle;        //The text objects.. Shared among all level selection
  public TextMeshPro textLevelDescrip;      //The text objects.. Shared among all level selection

  public GameObject mapPoint;
  public GameObject levelLoader;
  public GameObject camera;
  public GameObject marker;

  public GameObject markerPosX;
  public GameObject markerNegX;
  public GameObject markerPosZ;
  public GameObject markerNegZ;

  public GameObject infoScreen;

  private int current;  //which node are we at in the graph?

  public string fileLevelInfo;

  public int[] lookup;

  public List<string> levelNames;
  public List<string> levelDescrip;
  public List<Coord> points;
  public List<LevelClass> levels;
  public bool onLevel;

  void Start() {
    transform.position = new Vector3(transform.position.x, 5.0f, transform.position.z);

    speed = 50;
    current = dataManager.Instance.activeSave.indexPointCurrent;

    // softIndex is the position in the world list; hardIndex is the point's own index field taken
    // from the JSON.
    points = Enumerable.Range(0, dataManager.Instance.worldObject.points.Count).Select(x => new Coord(x, dataManager.Instance.worldObject.points[x].index, dataManager.Instance.worldObject.points[x].location)).ToList();
    levels = Enumerable.Range(0, dataManager.Instance.worldObject.levels.Count).Select(x => dataManager.Instance.worldObject.levels[x]).ToList();

    // Sized at twice the point count, so every point's index must be below 2*count or the writes
    // go out of range.
    lookup = new int[dataManager.Instance.worldObject.points.Count * 2];

    //Mapping of World -> Map
    for (int i = 0; i <= points.Count - 1; i++) {                                                       //for each point from level.JSON
     GameObject g = Instantiate(mapPoint);                                                              //Instantiate a new Map Node
     g.transform.position = points[i].location;                                                         //Update the nodes' Vector3 position

     g.GetComponent<mapPointScript>().pointInfo = dataManager.Instance.worldObject.points[i];           //Set it's pointInfo to world's point i
     g.GetComponent<mapPointScript>().index = dataManager.Instance.worldObject.points[i].index;         //Set it's index to world's point i

     // Maps a JSON point index to its list position; paths also store JSON indices, so they go
     // through this lookup.
     lookup[points[i].hardIndex] = points[i].softIndex;                                                 //Set soft->hard lookup[hi] = si

      if (levels.Exists(x => x.pointIndex == dataManager.Instance.worldObject.points[i].index)) {       //If a level sits on this point's index
        g.GetComponent<mapPointScript>().pointActive = true;                                            //Set the point's levelactive to true, meaning it has a level too
        g.GetComponent<mapPointScript>().levelInfo = levels.Find(x => x.pointIndex == dataManager.Instance.worldObject.points[i].index);
      }
    }

    fileLevelInfo = "/Scripts/data/levels.json";

    UpdateMarker();
    // A null result here, when no level sits on the start point, is passed on to UpdateText.
    LevelClass levelTemp = levels.Find(x => lookup[x.pointIndex] == current);
    infoScreen.GetComponent<levelSelectInfoScreen>().UpdateText(levelTemp);
  }

  void Update() {
    marker.transform.position = transform.position;

    //targetDist for a infoScreen is based on whether or not the player has hit the level or not
    if (onLevel) {
      infoScreen.GetComponent<levelSelectInfoScreen>().targetDist = infoScreen.GetComponent<levelSelectInfoScreen>().close;
      infoScreen.GetComponent<levelSelectInfoScreen>().index = current;
    } else {
      infoScreen.GetComponent<levelSelectInfoScreen>().targetDist = infoScreen.GetComponent<levelSelectInfoScreen>().far;
    }

    //"magnification"
    int k = 1;
    // Arrival is tested per axis on whole-unit rounding; k=1 means no finer scale.
    bool atX = ((Mathf.Round(transform.position.x * k) / k) == Mathf.Round(points[current].location.x));
    bool atY = ((Mathf.Round(transform.position.y * k) / k) == Mathf.Round(points[current].location.y));
    bool atZ = ((Mathf.Round(transform.position.z * k) / k) == Mathf.Round(points[current].location.z));

    bool leftKey = Input.GetKey(dataManager.Instance.controlsDict["keyLeft"]);
    bool rightKey = Input.GetKey(dataManager.Instance.controlsDict["keyRight"]);
    bool upKey = Input.GetKey(dataManager.Instance.controlsDict["keyUp"]);
    bool downKey = Input.GetKey(dataManager.Instance.controlsDict["keyDown"]);

    //When the camera faces the other way, the directions are mirrored
    if (Mathf.Abs(camera.transform.rotation.y) < 0.7071f) {
      marker.transform.rotation = transform.rotation;
      marker.transform.localScale = Vector3.one;
    } else {
      (upKey, downKey) = swap(upKey, downKey);
      (leftKey, rightKey) = swap(leftKey, rightKey);
      marker.transform.rotation = transform.rotation;
      marker.transform.localScale = new Vector3(-1, 1, -1);
    }

    // Input is read only once the marker has reached the point, so a move can't be cut off midway.
    if (atX & atY & atZ) {                          //If the player is within a grid tile
      bool skip = false;
      // paths order is [0]=+Z/up, [1]=left, [2]=down, [3]=right. A 0 means no path, so JSON point
      // index 0 can never be a path target. Keys held together chain moves, because each check
      // reads the already-updated current.
      if (leftKey && dataManager.Instance.worldObject.points[current].paths[1] != 0) {
        skip = true;
        current = lookup[dataManager.Instance.worldObject.points[current].paths[1]];
        // Compares a raw pointIndex with the list position current, unlike the lookup-based check
        // below, which overrides this result when skip is set.
        if (levels.Exists(x => x.pointIndex == current)) {                            //If a point in the current level properties list has the same pointIndex as the player's current point
          this.onLevel = true;                                                        //Set the player to currently be on a level
        } else {
          this.onLevel = false;                                                       //Player not on level point
        }
      }
      if (rightKey && dataManager.Instance.worldObject.points[current].paths[3] != 0) {
        skip = true;
        current = lookup[dataManager.Instance.worldObject.points[current].paths[3]];
        if (levels.Exists(x => x.pointIndex == current)) {                           //If a point in the current level properties list has the same pointIndex as the player's current point
          this.onLevel = true;
        } else {
          this.onLevel = false;
        }
      }
      if (upKey && dataManager.Instance.worldObject.points[current].paths[0] != 0) {
        skip = true;
        current = lookup[dataManager.Instance.worldObject.points[current].paths[0]];
        if (levels.Exists(x => x.pointIndex == current)) {                           //If a point in the current level properties list has the same pointIndex as the player's current point
          this.onLevel = true;
        } else {
          this.onLevel = false;
        }
      }
      if (downKey && dataManager.Instance.worldObject.points[current].paths[2] != 0) {
        skip = true;
        current = lookup[dataManager.Instance.worldObject.points[current].paths[2]];
        if (levels.Exists(x => x.pointIndex == current)) {                           //If a point in the current level properties list has the same pointIndex as the player's current point
          this.onLevel = true;
        } else {
          this.onLevel = false;
        }
      }
      if (skip) {
        //update from the next location
        if (levels.Exists(x => lookup[x.pointIndex] == current)) {
          this.onLevel = true;
          LevelClass level = levels.Find(x => lookup[x.pointIndex] == current);
          infoScreen.GetComponent<levelSelectInfoScreen>().UpdateText(level);

          if (dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == level.levelid)) {
            SaveDataLevelElement savedata = dataManager.Instance.activeSave.levelProgress.Find(x => x.levelid == level.levelid);
          }
        } else {
          this.onLevel = false;
        }
        UpdateMarker();
      }

      if (Input.GetKeyDown("space")) {
        if (levels.Exists(x => lookup[x.pointIndex] == points.Find(y => lookup[y.hardIndex] == current).softIndex)) {
          LevelClass l = levels.Find(x => lookup[x.pointIndex] == current);

          SettingsScript.Instance.loadPresetJSON(l.presetName, l.presetName, 0, true);

          dataManager.Instance.activeSave.indexPointCurrent = current;
          dataManager.Instance.activeSave.indexLevelCurrent = l.levelid;

          dataManager.Instance.SavePlayerData();

          levelLoader.GetComponent<LevelLoader>().LoadLevel("sss");
        }
      }
    } else {
      // Eases 25% of the remaining distance per frame at 60 fps toward the current point.
      transform.position += (points[current].location - transform.position) * 0.25f * Time.deltaTime * 60.0f;
    }

  }

  IEnumerator LoadSceneTransition(string scene) {
    yield return new WaitForSeconds(1);
    SceneManager.LoadScene(scene);
  }

  //
  // ─── SHOWS THE DIRECTION MARKERS FOR THE CURRENT POINT ───────────────────────────
  //
  public void UpdateMarker() {
    // Each marker uses the same index-to-direction order as the movement checks in Update.
    if (dataManager.Instance.worldObject.points[current].paths[0] != 0) {
      markerPosZ.SetActive(true);
    } else {
      markerPosZ.SetActive(false);
    }
    if (dataManager.Instance.worldObject.points[current].paths[2] != 0) {
        markerNegZ.SetActive(true);
      } else {
        markerNegZ.SetActive(false);
      }
    if (dataManager.Instance.worldObject.points[current].paths[1] != 0) {
        markerNegX.SetActive(true);
      } else {
        markerNegX.SetActive(false);
      }
    if (dataManager.Instance.worldObject.points[current].paths[3] != 0) {
        markerPosX.SetActive(true);
      } else {
        markerPosX.SetActive(false);
      }
  }

  //
  // ─── SWAPS TWO BOOLEANS ──────────────────────────────────────────────────
  //
  public (bool, bool) swap(bool bool1, bool bool2) {
    bool temp = bool1;
    bool1 = bool2;
    bool2 = temp;
    return (bool1, bool2);
  }


  //
  // ─── CLASS TO REPRESENT POINTS ON THE LEVEL SELECTION MAP ────────────────────────
  //
  public struct Coord {
    public int hardIndex;
    public int softIndex;
    public Vector3 location;

    public Coord(int softIndex, int hardIndex, Vector3 location) {
      this.hardIndex = hardIndex;
      this.softIndex = softIndex;
      this.location = location;
    }
  }

}
