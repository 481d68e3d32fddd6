/*
 * Info panel on the level select map. UpdatePos eases it toward a point in front of the main
 * camera at the player's height, while Update turns it toward the camera's yaw and roll and grows
 * it back to full scale. UpdateText collapses it, fills the shared text objects from a level, and
 * shows run count and best time, to three decimals, only when the save holds progress for that
 * level.
 */
using UnityEngine;
using TMPro;

public class levelSelectInfoScreen : MonoBehaviour
{
  public GameObject pivot;
  public float targetDist;
  public float close;
  public float far;
  public GameObject playerObj;

  public TextMeshPro textLevelTitle;        //The text objects.. Shared among all level selection
  public TextMeshPro textLevelDescrip;      //The text objects.. Shared among all level selection
  public TextMeshPro textPersonalBest;      //Their values are updated, not declared individually per level
  public TextMeshPro textNumRuns;
  public GameObject playerInfo;

  public int index;

  void Start()
  {
    close = 55.0f;
    far = 20.0f;
    targetDist = close;
  }

  public void UpdatePos() {
    // Each call covers 20% of the remaining gap, scaled by deltaTime to match a 60 fps step; the
    // map sets targetDist to close (55) or far (20).
    transform.position += ((Camera.main.transform.position + Camera.main.transform.forward * targetDist) - transform.position) * 0.2f * Time.deltaTime * 60.0f;
    transform.position = new Vector3(transform.position.x, playerObj.transform.position.y, transform.position.z);
  }


  void Update()
  {
    Vector3 r = transform.eulerAngles;
    r.y += Mathf.DeltaAngle(r.y, Camera.main.transform.eulerAngles.y) * 0.2f * Time.deltaTime * 60.0f;
    r.z += Mathf.DeltaAngle(r.z, Camera.main.transform.eulerAngles.z) * 0.2f * Time.deltaTime * 60.0f;
    transform.eulerAngles = r;

    transform.localScale += (Vector3.one - transform.localScale) * 0.2f * Time.deltaTime * 60.0f;
  }

  public void UpdateText(LevelClass level) {
    transform.localScale = new Vector3(0, 1, 0);

    this.textLevelTitle.text = level.displayName;
    this.textLevelDescrip.text = level.description;
    if (dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == level.levelid)) {
      playerInfo.SetActive(true);
      SaveDataLevelElement leveldata = dataManager.Instance.activeSave.levelProgress.Find(x => x.levelid == level.levelid);
      this.textNumRuns.text = leveldata.numRuns.ToString();
      this.textPersonalBest.text = leveldata.personalBest.ToString("F3");
    } else {
      playerInfo.SetActive(false);
    }
  }
}
