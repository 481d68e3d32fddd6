/*
 * Sizes four walls and places them around the square play area once at start, using the world size
 * from SettingsScript.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
    public GameObject wallTop;
    public GameObject wallBottom;
    public GameObject wallLeft;
    public GameObject wallRight;
    public float currentLoaded;

    //variables so scoretext lies at bottom of wall
    public float yHeight;
    public float wallWidth;
    public float wallHeight;

    // Start is called before the first frame update
    void Start()
    {
        currentLoaded = 0;

        yHeight = -1f;
        wallWidth = 3f;
        wallHeight = 5f;

        float worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");

        wallTop.transform.localScale = new Vector3(worldSize, wallHeight, wallWidth);
        wallBottom.transform.localScale = new Vector3(worldSize, wallHeight, wallWidth);
        wallLeft.transform.localScale = new Vector3(wallWidth, wallHeight, worldSize);
        wallRight.transform.localScale = new Vector3(wallWidth, wallHeight, worldSize);

        // Half the wall depth; each wall centre is pushed out by it so the wall's inner face sits
        // on the world edge. Example: worldSize 40 and depth 3 give 1.5, which puts the top wall
        // centre at z 21.5 and its inner face at z 20.
        float thickness = wallTop.transform.localScale.z / 2;

        wallTop.transform.position = new Vector3(0f, yHeight, worldSize / 2 + thickness);
        wallBottom.transform.position = new Vector3(0f, yHeight, -worldSize / 2 - thickness);
        wallLeft.transform.position = new Vector3(-worldSize / 2 - thickness, yHeight, 0f);
        wallRight.transform.position = new Vector3(worldSize / 2 + thickness, yHeight, 0f);

        // currentLoaded is 0 until the walls are built and then records the world size they were
        // built for.
        currentLoaded = worldSize;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
