/*
 * Spawns a crusher obstacle after delayInitial and then every timer seconds while enabled, handing
 * it this spawner's classInfo. The timer restarts on each expiry whether or not spawning is
 * enabled.
 */
using UnityEngine;

public class obsSpawnCrusher : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public GameObject obstacleContainer;
    public GameObject crusher;
    public float spawnTime;
    public float timeRem;
    public float worldSize;
    public bool spawnEnabled;
    public float delayInitial;

    // Start is called before the first frame update
    void Start()
    {
        crusher = (GameObject)Resources.Load("crusher");
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnTime = classInfo.vars.f.Find(x => x.label == "timer").value;
        timeRem = delayInitial;
    }

    // Update is called once per frame
    void Update()
    {
        timeRem -= Time.deltaTime;
        if (timeRem <= 0)
        {
            timeRem = spawnTime;
            if (spawnEnabled)
            {
                // The edges are 80% of half the world size, so a worldSize of 20 gives a range of
                // -8 to 8 on each axis.
                float posEdge = worldSize / 2 * 0.8f;
                float negEdge = (worldSize / 2) * -0.8f;
                float x = Random.Range(negEdge, posEdge);
                float z = Random.Range(negEdge, posEdge);
                GameObject currObs = Instantiate(crusher);
                currObs.GetComponent<obsScriptCrusher>().classInfo = classInfo;
            }
        }
    }
}
