/*
 * Spawns a basic-walls obstacle after delayInitial and then every timer seconds while enabled,
 * parenting it under obstacleContainer and tagging it Crushable. Each new obstacle gets a mode
 * from 0 to 3, picked at random from the three values allowed after the previous pick. It also
 * gets the same classInfo for its own settings.
 */
using UnityEngine;

public class obsSpawnBasicWalls : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public GameObject obstacle;
    public GameObject obstacleContainer;
    public float spawnDelay;
    float timeRem;
    int lastUsedMode;
    public bool spawnEnabled;
    public float delayInitial;

    public void pullVars()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        obstacle = (GameObject)Resources.Load("basicWalls");
        spawnDelay = classInfo.vars.f.Find(x => x.label == "timer").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
        timeRem = delayInitial;
    }

    // Update is called once per frame
    void Update()
    {
        timeRem -= Time.deltaTime;
        if(timeRem <= 0)
        {
            // The timer restarts even when spawning is disabled, so spawning that is enabled later
            // keeps the regular cadence.
            timeRem = spawnDelay;
            if (spawnEnabled)
            {
                spawnObstacle();
            }
        }
    }

    void spawnObstacle()
    {
        GameObject currObs = Instantiate(obstacle);
        currObs.tag = "Crushable";
        currObs.transform.parent = obstacleContainer.transform;
        // Iterating a Transform visits its direct children only, so deeper descendants keep their
        // own tags.
        foreach (Transform child in currObs.transform)
        {
            child.gameObject.tag = "Crushable";
        }
        int chosenVal = 0;
        // Each case leaves out exactly one mode, (last + 2) mod 4: after mode 1 the choices are 0,
        // 1 and 2, never 3. lastUsedMode starts at 0, so the first obstacle gets 0, 1 or 3.
        switch (lastUsedMode)
        {
            case 0:
                int[] possibilities = new int[]{0,1,3};
                chosenVal = possibilities[Random.Range(0, possibilities.Length)];
                break;
            case 1:
                int[] possibilities1 = new int[]{ 0, 1, 2 };
                chosenVal = possibilities1[Random.Range(0, possibilities1.Length)];
                break;
            case 2:
                int[] possibilities2 = new int[]{ 1, 2, 3 };
                chosenVal = possibilities2[Random.Range(0, possibilities2.Length)];
                break;
            default:
                int[] possibilities3 = new int[]{ 0, 2, 3 };
                chosenVal = possibilities3[Random.Range(0, possibilities3.Length)];
                break;
        }
        lastUsedMode = chosenVal;
        currObs.GetComponent<obsScriptBasicWalls>().mode = chosenVal;
        currObs.GetComponent<obsScriptBasicWalls>().classInfo = classInfo;
    }
}
