/*
 * Labels a node of the level select map with its coordinates and index. A node with pointActive
 * set shows the level's display name instead, moves the index under the coordinates and uses the
 * level material.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class mapPointScript : MonoBehaviour
{
  public int index;
  public PointClass pointInfo;
  public LevelClass levelInfo;

  public Material levelMaterial;
  public Material pointMaterial;

  public TextMeshPro labelLocation;
  public TextMeshPro labelIndex;

  public bool pointActive;

  // Start is called before the first frame update
  void Start()
  {
    // pointInfo, and levelInfo when pointActive is set, have to be assigned before Start, as the
    // map does right after Instantiate.
    GetComponent<MeshRenderer>().sharedMaterial = pointMaterial;

    Debug.Log(transform.parent);
    Debug.Log(pointInfo);
    labelLocation.text = pointInfo.location.x.ToString() + "," + pointInfo.location.y.ToString() + "," + pointInfo.location.z.ToString();
    labelIndex.text = "ind: " + pointInfo.index.ToString();

    if (pointActive) {
      labelLocation.text = pointInfo.location.x.ToString() + "," + pointInfo.location.y.ToString() + "," + pointInfo.location.z.ToString();
      labelLocation.text += "\n ind: " + pointInfo.index.ToString();
      labelIndex.text = levelInfo.displayName;

      GetComponent<MeshRenderer>().sharedMaterial = levelMaterial;
      dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == levelInfo.levelid);
    }
  }

  // Update is called once per frame
  void Update()
  {
  }
}
