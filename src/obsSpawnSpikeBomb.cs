/*
 * Places a spike bomb at a random ground point inside 80% of half the world size, after
 * delayInitial and then every timer seconds, when enabled. With orbPickup set, it also drops a
 * score orb near the bomb and links the orb to it. The bomb destroys that orb once it jumps.
 */
using UnityEngine;

public class obsSpawnSpikeBomb : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public GameObject spikeBomb;
    public GameObject scoreOrb;
    public GameObject obstacleContainer;
    public float spawnTime;
    public float timeRem;
    float worldSize;
    public bool spawnEnabled;
    public bool orbPickup;
    public float delayInitial;

    // Start is called before the first frame update
    void Start()
    {
        spikeBomb = (GameObject)Resources.Load("spikeBomb");
        scoreOrb = (GameObject)Resources.Load("scoreOrb");
        // This value is replaced by the timer setting read a few lines below, before any Update
        // runs.
        spawnTime = 1000;
        this.enabled = true;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnTime = classInfo.vars.f.Find(x => x.label == "timer").value;
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
        orbPickup = classInfo.vars.b.Find(x => x.label == "orbPickup").value;
        timeRem = delayInitial;
    }

    // Update is called once per frame
    void Update()
    {
        timeRem -= Time.deltaTime;
        if(timeRem <= 0)
        {
            timeRem = spawnTime;
            if (spawnEnabled)
            {
                //SPAWN CODE
                float halfWorldSize = worldSize / 2;
                GameObject currObs = Instantiate(spikeBomb);
                float x = Random.Range(halfWorldSize * (-0.8f), halfWorldSize * (0.8f));
                float z = Random.Range(halfWorldSize * (-0.8f), halfWorldSize * (0.8f));
                currObs.transform.position = new Vector3(x, 0f, z);
                if (orbPickup)
                {
                    GameObject orb = Instantiate(scoreOrb);
                    // The orb lands 2 to 3.5 units from the bomb on each axis, with the sign
                    // chosen separately per axis, so it is never within 2 units on x or z; it sits
                    // at height 0.5.
                    orb.transform.position = new Vector3(x + (Random.Range(2f, 3.5f) * (Random.value < 0.5 ? 1 : -1)), 0.5f, z + (Random.Range(2f, 3.5f) * (Random.value < 0.5 ? 1 : -1)));
                    currObs.GetComponent<obsScriptSpikeBomb>().orb = orb;
                }
                currObs.GetComponent<obsScriptSpikeBomb>().classInfo = classInfo;
                
            }
        }
        
    }
}
