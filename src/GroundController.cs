using UnityEngine;

/// <summary>
/// Builds the ground from preset values, either as a numTiles by numTiles grid or as a single
/// model, and handles the touch-all-tiles round.
/// </summary>
public class GroundController : MonoBehaviour
{
    public GameObject tileGround;
    public GameObject sideHoleGround;
    public GameObject player;
    public GameObject scoreController;

    public float worldSize = 20;
    public int xsize;         //size that the world is in tiles
    public int zsize;           //size of the world in tiles (read: number tiles)
    public int tileSize;           
    public int touchCount; //number of touched tiles in the tiles world mode
    
    public float groundRotSpeed;
    public int numTiles;
    public string groundMode;
    public float respawnProb;

    /// <summary>
    /// Can be called again to rebuild the ground. Old children are destroyed first.
    /// </summary>
    public void pullVars(){
        numTiles = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "numberOfTiles").value;
        groundRotSpeed = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "groundRotSpeed").value;
        tileSize = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileSize").value;
        groundMode = SettingsScript.Instance.currPreset.vars.s.Find(x => x.label == "groundMode").value;
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        respawnProb = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "groundRespawnProb").value;
        xsize = (int)Mathf.Floor((worldSize / tileSize) + 1);
        zsize = xsize;
        touchCount = 0;
        // Parks the model ground out of the way. The "model" mode moves it back to the origin.
        sideHoleGround.transform.position = new Vector3(0, -20, 0);
        foreach (Transform child in transform) { //deletes all ground children, regenerates them later
            // Destroy is deferred to the end of the frame, so old children still exist during the
            // rest of this call.
            Destroy(child.gameObject);
        }

        if(groundMode == "tiles") {
            // Centres the grid on the origin. For example, tileSize 4 and numTiles 5 give xstart
            // 8, so tiles sit at -8, -4, 0, 4 and 8.
            float xstart = (tileSize*(numTiles-1))/2f; //sets the starting value of the looping creation process so proper tiles size still slots inside the world size
            float zstart = (tileSize * (numTiles - 1)) / 2f;
            for (int x = 0; x<numTiles; x++)
            {
                for (int z = 0; z<numTiles; z++) {
                    GameObject thisTile = Instantiate(tileGround);
                    thisTile.transform.parent = transform;
                    thisTile.transform.localScale = new Vector3(tileSize,1,tileSize);
                     thisTile.transform.position = new Vector3(-xstart + (x * tileSize),0,-zstart + (z * tileSize)); 
                    // Each tile prefab must have the tileGroundScript on its first child.
                    thisTile.transform.GetChild(0).GetComponent<tileGroundScript>().scoreController = scoreController;
                }
            
            }
        }
        else if(groundMode == "model") {
            sideHoleGround.transform.position = Vector3.zero;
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
        if (groundRotSpeed != 0) {
            transform.Rotate(Vector3.up * groundRotSpeed * Time.deltaTime);
        }
    }

   /// <summary>
   /// Scores one point, then re-arms some tiles and shuts down the rest. touchCount counts the shut
   /// tiles.
   /// </summary>
   public void allTilesTouched(){
        scoreController.GetComponent<ScoreController>().rawScore++;
        touchCount = 0;
        // Tiles within 1.1 tile widths of the player, measured on x and z, are always re-armed so
        // the ground under the player stays.
        float proximity = tileSize * 1.1f;
        for (int i = 0; i < transform.childCount; i++) {
            GameObject tempTile = transform.GetChild(i).GetChild(0).gameObject;
            float xzdist = Vector2.Distance(new Vector2(player.transform.position.x,player.transform.position.z), new Vector2(tempTile.transform.position.x,tempTile.transform.position.z));
            
            // A tile is re-armed with probability respawnProb. A value of 1 re-arms every tile and
            // 0 re-arms only the tiles near the player.
            if (Random.value > (1.0f - respawnProb) || xzdist < proximity) { //prevents random "disappearing tiles"
                tempTile.GetComponent<tileGroundScript>().ResetPlayerTouch();
            }
            else {
                touchCount += 1;
                tempTile.GetComponent<tileGroundScript>().ShutdownTile();
            }
        }
    }
}
