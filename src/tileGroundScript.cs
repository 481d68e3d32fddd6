/*
 * Drives one ground tile's touch behaviour; this object sits under the tile, whose collider and
 * renderer belong to its parent, and the grandparent holds the GroundController. In tileTouch
 * mode, the first player touch scores a point and counts toward all tiles touched. With falling
 * tiles enabled, a touch starts a countdown (status 1) that hides the tile (status 2). Outside
 * tileTouch mode, a second countdown then brings the tile back (status 0). ResetPlayerTouch
 * returns the tile to its untouched state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tileGroundScript : MonoBehaviour
{
    public Material defaultMaterial;
    public Material secondMaterial;
    public GameObject delayIndicator;
    public int mode;
    public string scoreMode;
    public float delayBeforeDrop;
    public float delayDropTime;
    float currentDelay;
    /// <summary>
    /// 0 means idle, 1 counting down to the drop, 2 hidden and waiting to return.
    /// </summary>
    float status;
    public GameObject scoreController;
    public bool playerTouched;
    public float tileSize;
    public bool fallingTiles;

    public void pullVars()
    {
        scoreMode = SettingsScript.Instance.currPreset.GetPhaseMode();
        tileSize = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileSize").value;
        delayBeforeDrop = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileFallDelay").value;
        delayDropTime = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileSpawnDelay").value;
        fallingTiles = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "enableFallingTiles").value;
    }

    // Start is called before the first frame update
    void Start()
    {
        playerTouched = false;
        pullVars();
        delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (fallingTiles)
        {
            if (status == 1)
            {
                currentDelay -= Time.deltaTime;
                // The indicator grows from 0 to 1 as the delay runs out: delayBeforeDrop 2 with
                // 0.5 s left gives 0.75.
                float per = 1 - (currentDelay / delayBeforeDrop);
                per = Mathf.Clamp(per, 0f, 1f);
                delayIndicator.transform.localScale = new Vector3(per, 0.1f, per);
                if (currentDelay <= 0)
                {
                    ShutdownTile();
                }

            }
            // In tileTouch mode this branch is skipped, so a dropped tile stays hidden until
            // ResetPlayerTouch restores it.
            if (status == 2 && scoreMode != "tileTouch")
            {
                currentDelay -= Time.deltaTime;
                float per = 1 - (currentDelay / delayDropTime);
                delayIndicator.transform.localScale = new Vector3(per, 0.1f, per);
                // While the tile is hidden the indicator is moved below it; the branch below moves
                // it back to 0.48 when the tile returns.
                delayIndicator.transform.localPosition = new Vector3(0f, -1f, 0f);
                if (currentDelay <= 0)
                {
                    delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
                    delayIndicator.transform.localPosition = new Vector3(0f, 0.48f, 0f);
                    status = 0;
                    currentDelay = 0;
                    transform.parent.GetComponent<BoxCollider>().enabled = true;
                    transform.parent.GetComponent<MeshRenderer>().enabled = true;
                    transform.parent.GetComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
                }

            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.name == "Player")
        {

            // playerTouched limits scoring to one point per tile until ResetPlayerTouch clears it.
            if (scoreMode == "tileTouch" && playerTouched == false)
            {
                playerTouched = true;
                scoreController.GetComponent<ScoreController>().rawScore += 1;
                Debug.Log(transform.parent.parent.name);
                transform.parent.parent.GetComponent<GroundController>().touchCount += 1;
                Debug.LogFormat("{0} out of {1} tiles",transform.parent.parent.GetComponent<GroundController>().touchCount,transform.parent.parent.childCount);
                // The total is the grandparent's child count, so allTilesTouched fires only if
                // every child of the ground object is a touchable tile; it fires on the touch that
                // makes the two counts equal.
                if(transform.parent.parent.GetComponent<GroundController>().touchCount == (transform.parent.parent.childCount))
                {
                    transform.parent.parent.GetComponent<GroundController>().allTilesTouched();
                }
                transform.parent.GetComponent<MeshRenderer>().sharedMaterial = secondMaterial;
            }
            // Only an idle tile starts a drop, so touching a tile that is already counting down or
            // hidden does not restart its timer.
            if (fallingTiles && status == 0)
            {
                transform.parent.GetComponent<MeshRenderer>().sharedMaterial = secondMaterial;
                status = 1;
                currentDelay = delayBeforeDrop;
            }
        }
    }

    IEnumerator StartDrop()
    {
        var enable = true;
        while (enable)
        {
            yield return new WaitForSeconds(delayBeforeDrop);
        }
    }

    public void ResetPlayerTouch()
    {
        playerTouched = false;
        transform.parent.GetComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
        delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
        delayIndicator.transform.localPosition = new Vector3(0f, 0.48f, 0f);
        status = 0;
        currentDelay = 0;
        transform.parent.GetComponent<BoxCollider>().enabled = true;
        transform.parent.GetComponent<MeshRenderer>().enabled = true;
        transform.parent.GetComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
    }

    /// <summary>
    /// Disables the parent's collider and renderer, which hides the tile and removes its collision,
    /// and starts the return countdown from tileSpawnDelay.
    /// </summary>
    public void ShutdownTile()
    {
        delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
        status = 2;
        currentDelay = delayDropTime;
        transform.parent.GetComponent<BoxCollider>().enabled = false;
        transform.parent.GetComponent<MeshRenderer>().enabled = false;
    }
}
