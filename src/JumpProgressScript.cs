/*
 * Builds a row of cube blocks, one per allowed jump, under this object. Every frame it raises and
 * recolours them from the player's jump counters. pullVars must run before the row is built,
 * because the block count and board length come from the preset. Update assumes Start has already
 * filled progressBlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumpProgressScript : MonoBehaviour
{
    public GameObject objBase;
    public GameObject progressBarPrefab;
    public Material completeProgressMaterial;
    public Material incompleteProgressMaterial;
	   
    public int maxNumJumps;
    public float worldSize;
    public float  thickness = 0.2f;
    public float boardWidth = 3f;
    public float boardGap = 0.55f;
    public float sizeRatio = 0.6f;
    public float yHeightStart = 2f;
    /// <summary>
    /// Set to 1.5 in pullVars, and all block sizes and heights scale from it.
    /// </summary>
    public float cubeScale;
    
    public List<GameObject> progressBlocks;
    public GameObject player; //for currNumJumps
    
    public void pullVars(){
        maxNumJumps = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerMaxNumJumps").value;
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        cubeScale = 1.5f;
    }
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(transform.parent.name);
        pullVars();
        
        // For example, worldSize 20 gives a base board about 11.1 long.
        float boardLength = worldSize / 1.8f;
        objBase.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        objBase.transform.localScale = new Vector3(cubeScale*2  , cubeScale,boardLength);

        var jumpBarTotalLength = cubeScale + 2;//length of the base cube + gap
        // Spacing is 3.5 per block, and this start value centres the row on z = 0. For example, 3
        // jumps give z = -3.5, 0 and 3.5. A maximum of 0 creates no blocks.
        var jumpBarStart = ((maxNumJumps-1) * -jumpBarTotalLength)/2;
        Debug.LogFormat("max jumps {0}", maxNumJumps);
        for (int i = 0; i < maxNumJumps; i++) {
            Debug.Log("create block");
             
             //create the jump progress indicator block
             GameObject newBlock = GameObject.CreatePrimitive(PrimitiveType.Cube);
             newBlock.transform.parent = transform;
             newBlock.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
             newBlock.transform.localScale = new Vector3(cubeScale,cubeScale,cubeScale);
             newBlock.transform.localPosition = new Vector3(0,1,jumpBarStart + i*jumpBarTotalLength);
             // Start only appends, so the list must begin empty for indexes to match jump numbers.
             progressBlocks.Add(newBlock);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(player.GetComponent<PlayerController>().currNumJumps);
        var completedJumps = player.GetComponent<PlayerController>().currNumJumps;
        var jumpDelay = player.GetComponent<PlayerController>().jumpDelay;
        var currJumpDelay = player.GetComponent<PlayerController>().currJumpDelay;
        Debug.Log(completedJumps);
        var minHeight = 0.2f*cubeScale;
        // completedJumps must not exceed maxNumJumps, or the loop indexes past the list.
        for(int i = 0; i < completedJumps; i++)
        {
            Debug.LogFormat("charged jump: {0}", i);
            progressBlocks[i].transform.localPosition = new Vector3(
                progressBlocks[i].transform.localPosition.x,
                3,
                progressBlocks[i].transform.localPosition.z); 
            progressBlocks[i].GetComponent<MeshRenderer>().material = completeProgressMaterial;
        }
        Debug.LogFormat("charging jump: {0}",completedJumps);
        // Height grows as currJumpDelay falls. With minHeight 0.3, currJumpDelay equal to
        // jumpDelay gives 0.3, half gives 1.05 and zero gives 1.8.
        var progressHeight = cubeScale*(1-currJumpDelay/jumpDelay) + minHeight;
        // At full charge there is no charging block.
        if (completedJumps < maxNumJumps)
        {
            progressBlocks[completedJumps].transform.localPosition = new Vector3(
                progressBlocks[completedJumps].transform.localPosition.x,
                progressHeight,
                progressBlocks[completedJumps].transform.localPosition.z);
            progressBlocks[completedJumps].GetComponent<MeshRenderer>().material = incompleteProgressMaterial;
        }
        // Blocks after the one being charged rest at minHeight with the incomplete material.
        for(int i = completedJumps + 1; i < maxNumJumps; i++)
        {
            Debug.LogFormat("empty jump: {0}",i);
            progressBlocks[i].transform.localPosition = new Vector3(progressBlocks[i].transform.localPosition.x,
                minHeight,
                progressBlocks[i].transform.localPosition.z);
            progressBlocks[i].GetComponent<MeshRenderer>().material = incompleteProgressMaterial;
        }


    }
}
