/*
 * Creates two jump-progress indicators at height 3, one 3 units beyond each x edge of the world,
 * parents them under this object and gives each the player reference. A worldSize of 20 puts them
 * at x 13 and x -13.
 */
using UnityEngine;

public class scriptJumpProgContainer : MonoBehaviour
{
    public GameObject jumpProgressPrefab;
    public GameObject player;
    public float worldSize;

    // Start is called before the first frame update
    void Start()
    {
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        float offset = 3f;
        Vector3[] jumpProgressPositions = { new Vector3((worldSize / 2) + offset, 3f, 0f), new Vector3((worldSize / -2) - offset, 3f, 0f) };
        foreach (Vector3 progPos in jumpProgressPositions)
        {
            GameObject progObj = Instantiate(jumpProgressPrefab);
            progObj.transform.position = progPos;
            progObj.transform.parent = this.transform;
            progObj.GetComponent<JumpProgressScript>().player = player;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
