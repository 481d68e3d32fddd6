/*
 * Drops clusters of grow bombs after delayInitial and then every timer seconds, if enabled. For
 * each cluster it picks one centre inside 80% of half the world size and spawns numPerCluster
 * bombs scattered around it. Each bomb starts 8 to 10 units up and is given this spawner's
 * classInfo.
 */
using UnityEngine;

public class obsSpawnGrowBomb : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public GameObject obstacle; //prefab
    public GameObject dropIndicator; //prefab
    public GameObject obstacleContainer;
    public float timeRem;
    public float worldSize;
    public float spawnTimer;
    public int numPerCluster;
    public float offset;
    public bool spawnEnabled;
    public float delayInitial;

    // Start is called before the first frame update
    void Start()
    {
        obstacle = (GameObject)Resources.Load("growBomb");
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        spawnTimer = classInfo.vars.f.Find(x => x.label == "timer").value;
        // The float setting is truncated, so 2.9 yields 2 bombs per cluster; zero or less yields
        // none.
        numPerCluster = (int)classInfo.vars.f.Find(x => x.label == "numPerCluster").value;
        offset = classInfo.vars.f.Find(x => x.label == "maxOffset").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
        timeRem = delayInitial;
    }

    // Update is called once per frame
    void Update()
    {
        timeRem -= Time.deltaTime;
        if (timeRem <= 0)
        {
            timeRem = spawnTimer;
            if (spawnEnabled)
            {
                float px;
                float pz;
                float safeZone = 0.8f;
                float posEdge = (worldSize / 2) * safeZone;
                float negEdge = (worldSize / 2) * -safeZone;
                px = Random.Range(negEdge, posEdge);
                pz = Random.Range(negEdge, posEdge);
                for (int i = 0; i < numPerCluster; i++)
                {
                    GameObject currObs = Instantiate(obstacle);
                    // Each bomb is offset by up to ±offset on x and z, then clamped back inside
                    // the edges: with worldSize 20, centre x 7.5 and offset 2, x falls between 5.5
                    // and 9.5 and is clamped to at most 8.
                    currObs.transform.position = new Vector3(Mathf.Clamp(px + Random.Range(-1 * offset, offset), negEdge, posEdge), Random.Range(8f, 10f), Mathf.Clamp(pz + Random.Range(-1 * offset, offset), negEdge, posEdge));
                    currObs.GetComponent<obsScriptGrowBomb>().classInfo = classInfo;
                }
            }
        }
    }
}
