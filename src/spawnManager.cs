/*
 * Rebuilds the obstacle spawners for the current phase: pullVars removes every other script on
 * this object, then adds one spawner per spawn entry in the current preset. Each spawner gets its
 * entry and this object as its container. It then asks each child obstacle to run PhaseStart.
 * Start calls pullVars once, and each later call reads whatever preset is current at that time.
 */
using System.Collections.Generic;
using UnityEngine;

public class spawnManager : MonoBehaviour
{
    public List<SpawnObjectElement> spawns;

    public void pullVars()
    {
        foreach(MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
        {
            // Destroy is deferred to the end of the frame, so the old spawners still exist while
            // the new ones are being added.
            if(script != this)
            {
                Destroy(script);
            }
        }
        Debug.Log("Reloading Spawn Manager obstacle scripts for new phase");
        spawns = SettingsScript.Instance.currPreset.spawns;
        foreach(SpawnObjectElement spawn in spawns)
        {
            // Names not listed here are ignored; a name repeated in the preset adds a second
            // spawner of that type.
            switch (spawn.name)
            {
                case "basicWalls":
                    obsSpawnBasicWalls basicWallsSpawner = gameObject.AddComponent<obsSpawnBasicWalls>();
                    basicWallsSpawner.classInfo = spawn;
                    basicWallsSpawner.obstacleContainer = gameObject;
                    break;
                case "growBomb":
                    obsSpawnGrowBomb growBombSpawner = gameObject.AddComponent<obsSpawnGrowBomb>();
                    growBombSpawner.classInfo = spawn;
                    growBombSpawner.obstacleContainer = gameObject;
                    break;
                case "spikeBomb":
                    obsSpawnSpikeBomb spikeBombSpawner = gameObject.AddComponent<obsSpawnSpikeBomb>();
                    spikeBombSpawner.classInfo = spawn;
                    spikeBombSpawner.obstacleContainer = gameObject;
                    break;
                case "crusher":
                    obsSpawnCrusher crusherSpawner = gameObject.AddComponent<obsSpawnCrusher>();
                    crusherSpawner.classInfo = spawn;
                    crusherSpawner.obstacleContainer = gameObject;
                    break;
                default:
                    break;
            }
        }
        Debug.Log("Updating all obstacles..");
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Only the first MonoBehaviour on each child receives the PhaseStart call.
            this.transform.GetChild(i).gameObject.GetComponent<MonoBehaviour>().Invoke("PhaseStart", 0);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
