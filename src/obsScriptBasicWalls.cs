/*
 * Drives a wall obstacle that spawns just outside one of the four edges of the square play area
 * and slides across it. The wall grows in depth as it enters, holds full thickness while inside,
 * and shrinks against the far edge until it is destroyed. Start reads the preset settings, places
 * and rotates the object for its side so local forward points across the area, and calls
 * PhaseStart to rebuild the cube child and the trigger. Update moves the object, measures how far
 * it has travelled from its spawn line and resizes the cube in one of three phases, copying its
 * size to the trigger. OnTriggerStay pushes the player along with the wall and can end the game in
 * kill mode.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class obsScriptBasicWalls : MonoBehaviour
{
    /// <summary>
    /// Only its tag needs to be set before use; pullVars replaces it with the spawn entry of the
    /// current preset that has the same tag.
    /// </summary>
    public SpawnObjectElement classInfo;
    public float moveSpeed;
    public float riseSpeed;
    /// <summary>
    /// Side the wall starts on and direction it travels: 0 from -z toward +z, 1 from -x toward +x,
    /// 2 from +z toward -z, 3 from +x toward -x. Modes 0 and 2 measure along z, and modes 1 and 3
    /// along x.
    /// </summary>
    public int mode;
    public float holeSize;
    public float worldSize;
    public float thickness;
    public float height;
    public GameObject obstacle;
    public Material obstacleMaterialPush;
    public Material obstacleMaterialKill;
    public Material obstacleMaterialNoColl;
    public BoxCollider obsCollider;
    public GameObject playerHolder;
    public float grip;
    /// <summary>
    /// Checked against "push" and "kill"; any other value leaves the cube with its default material
    /// and never triggers a kill.
    /// </summary>
    public string wallMode;
    /// <summary>
    /// Set when the wall reaches full thickness. This class never clears it, so a kill wall stays
    /// deadly until it is destroyed.
    /// </summary>
    public bool killing;
    public float weightScale;
    public bool collToggle;
    /// <summary>
    /// The wall starts (worldSize + spawnOffset) / 2 from the centre, which puts it spawnOffset / 2
    /// beyond the edge.
    /// </summary>
    public float spawnOffset;
    public GameObject scoreOrb;
    public GameObject orb;
    public float orbOffset;
    public bool castShadows;
    public float orbHeight;
    public float yheight;
    public bool spawnOrb;
    public bool orbFailKill;
    /// <summary>
    /// A value of -1 leaves mode as it is; any other value overrides mode in Start.
    /// </summary>
    public int limitedMode;

    public void pullVars()
    {
        classInfo = SettingsScript.Instance.currPreset.spawns.Find(x => x.tag == classInfo.tag);
        // The area multiplier scales the global world size for this spawn type only; e.g. a world
        // size of 40 with area 0.5 gives 20. Each Find expects its label to be present in the
        // preset.
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize") * classInfo.vars.f.Find(x => x.label == "area").value;
        thickness = classInfo.vars.f.Find(x => x.label == "width").value;
        height = classInfo.vars.f.Find(x => x.label == "height").value;
        moveSpeed = classInfo.vars.f.Find(x => x.label == "moveSpeed").value;
        riseSpeed = classInfo.vars.f.Find(x => x.label == "riseSpeed").value;
        grip = classInfo.vars.f.Find(x => x.label == "grip").value;
        wallMode = classInfo.vars.s.Find(x => x.label == "wallMode").value;
        weightScale = classInfo.vars.f.Find(x => x.label == "weightSpeed").value;
        spawnOffset = classInfo.vars.f.Find(x => x.label == "spawnOffset").value;
        limitedMode = (int)classInfo.vars.f.Find(x => x.label == "limitedMode").value;
        orbFailKill = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "pickupOrbsKillOnFail").value;
        orbHeight = classInfo.vars.f.Find(x => x.label == "orbHeight").value;
        collToggle = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "collisionsToggle").value;
        spawnOrb = classInfo.vars.b.Find(x => x.label == "spawnOrbs").value;
        castShadows = classInfo.vars.b.Find(x => x.label == "castShadows").value;
        yheight = classInfo.vars.f.Find(x => x.label == "startingHeight").value;
    }

    public void PhaseStart()
    {
        pullVars();
        // Rebuilding drops the old cube but keeps the child named "orb", so a second call doesn't
        // lose the pickup. Destroy only takes effect at the end of the frame.
        foreach(Transform child in transform)
        {
            if(child.name != "orb")
                Destroy(child.gameObject);
        }
        // The primitive cube comes with its own BoxCollider; push walls keep it, and kill walls
        // remove it below.
        obstacle = GameObject.CreatePrimitive(PrimitiveType.Cube);
        obstacle.transform.parent = transform;


        if (wallMode == "push") {
            if (collToggle == true) {
                obstacle.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterialPush;
            }
            else {
                obstacle.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterialNoColl;
            }
        }
        else if (wallMode == "kill") {
            obstacle.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterialKill;
        }

    
        if (castShadows == false) {
            obstacle.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
        obstacle.transform.localPosition = Vector3.zero;
        // Collider is added to this object, not the cube, so it moves with the wall; it is added
        // once and reused by later PhaseStart calls.
        if (obsCollider == null) obsCollider = gameObject.AddComponent<BoxCollider>();
        
        obsCollider.center = new Vector3(0, 0.1f, 0);
        // This trigger on the object itself is what OnTriggerStay reports, and Update resizes it
        // every frame to match the cube.
        obsCollider.isTrigger = true;
        if (wallMode == "kill") {
            Destroy(obstacle.GetComponent<BoxCollider>());
        }
        
        if (mode == 0 || mode == 2) {
            float z;
            z = transform.position.z;
            float bounds;
            // Depth is the distance already travelled past the spawn line, capped at thickness.
            // Once Start puts the wall on that line, |z| equals (worldSize + spawnOffset) / 2 and
            // the depth is 0, so the wall starts flat. e.g. worldSize 20, spawnOffset 4, thickness
            // 2, z -11: |11 - 12| = 1, depth 1.
            bounds = Mathf.Clamp(Mathf.Abs(Mathf.Abs(z) - ((worldSize + spawnOffset) / 2)), 0, thickness);
            float offset;
            // Shifting the cube by half its depth puts one face at the object's origin with the
            // depth on one side; modes 2 and 3 use the other side.
            offset = -(bounds / 2);
            if (mode == 2 || mode == 3) {
                offset *= -1;
            }
            obstacle.transform.localScale = new Vector3(worldSize, height, bounds);
            obstacle.transform.localPosition = new Vector3(0, 0, offset);
        }
        else {
            float x;
            x = transform.position.x;
            float bounds;
            bounds = Mathf.Clamp(Mathf.Abs(Mathf.Abs(x) - ((worldSize + spawnOffset) / 2)), 0, thickness);
            float offset;
            offset = -(bounds / 2);
            if (mode == 2 || mode == 3) {
                offset *= -1;
            }
            obstacle.transform.localScale = new Vector3(bounds, height, worldSize);
            obstacle.transform.localPosition = new Vector3(0, 0, offset);
        }
    }

    void Start()
    {
        // This first call loads the settings needed below. The object is not placed yet, so the
        // second call at the end rebuilds the cube.
        PhaseStart();
        if (spawnOrb == true) {
            // Named "orb" so that PhaseStart keeps it as a child.
            orb = Instantiate(scoreOrb);
            orb.name = "orb";
            orb.transform.parent = transform;
        }


        yheight += 0.7f;
        // The orb gets a random place along the wall, within ±worldSize / 2 of its centre.
        orbOffset = Random.Range(worldSize / -2, worldSize / 2);
        if (limitedMode != -1) {
            mode = limitedMode;
        }
        
        // With worldSize 20 and spawnOffset 4, mode 0 puts the wall at z -12 facing +z, and mode 3
        // at x 12 turned -90 degrees to face -x. Rotate is relative, so these headings need the
        // object to start unrotated.
        switch (mode)
        {

            case 0:
                transform.position = new Vector3(0, yheight, ( -worldSize - spawnOffset) / 2);
                break;

            case 1:
                transform.Rotate(0, 90, 0);
                transform.position = new Vector3((-worldSize - spawnOffset) / 2, yheight, 0);
                break;
            
            case 2:
                transform.Rotate(0, -180, 0);
                transform.position = new Vector3(0, yheight, ( worldSize + spawnOffset) / 2);
                break;
            
            case 3:
                transform.Rotate(0, -90, 0);
                transform.position = new Vector3((worldSize + spawnOffset) / 2, yheight, 0);
                break;
        }
        if (spawnOrb == true) {
            orb.transform.localPosition = new Vector3(orbOffset, 0, 0);
        }
        // Rebuilt now that the position is known, giving a cube of depth 0 on the spawn line.
        PhaseStart();
    }

    void Update()
    {
        // Translate works in local space, so after the rotation in Start the wall moves across the
        // area. The y-axis rotations leave local up equal to world up, so riseSpeed lifts it
        // straight up.
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        transform.Translate(Vector3.up * Time.deltaTime * riseSpeed);
        float RandomPos;
        RandomPos = Random.Range(worldSize / -2, worldSize / 2);
        float pos;
        float sensorPos;
        if (mode == 0 || mode == 2) {
            pos = transform.position.z;
            // sensorPos is the distance travelled from the spawn line: mode 0 starts at
            // -(worldSize + spawnOffset) / 2 and gives 0 there. For modes 2 and 3 the raw value
            // starts at worldSize + spawnOffset and is mirrored below, so it also counts up from
            // 0.
            sensorPos = transform.position.z + ((worldSize + spawnOffset) / 2);
            obsCollider.size = obstacle.transform.localScale;
            obsCollider.center = obstacle.transform.localPosition;
        }
        else {
            pos = transform.position.x;
            sensorPos = transform.position.x + ((worldSize + spawnOffset) / 2);
            // In modes 1 and 3 the cube's x and z scales are swapped into the collider size.
            obsCollider.size = new Vector3(obstacle.transform.localScale.z, obstacle.transform.localScale.y, obstacle.transform.localScale.x);
            obsCollider.center = obstacle.transform.localPosition;
        }
        obsCollider.center += new Vector3(0, 0.1f, 0);
        if (mode == 2 || mode == 3) {
            sensorPos = worldSize + spawnOffset - sensorPos;
        }
        // Phase 1, entering: depth follows the distance travelled. e.g. thickness 2 and 0.5
        // travelled give a cube 0.5 deep centred at local z -0.25, with the orb on its centre
        // line.
        if (sensorPos < thickness) {
            Debug.Log("phase1");
            float bounds;
            bounds = Mathf.Clamp(Mathf.Abs(Mathf.Abs(sensorPos)), 0, thickness);
            float offset;
            offset = -(bounds / 2);
            if (mode == 0 || mode == 2) {
                obstacle.transform.localPosition = new Vector3(obstacle.transform.localPosition.x, obstacle.transform.localPosition.y, offset);
                obstacle.transform.localScale = new Vector3(worldSize, height, bounds);
                if (spawnOrb == true) {
                    orb.transform.localPosition = new Vector3(orbOffset, orbHeight, bounds / -2);
                }
            }
            else {
                obstacle.transform.localPosition = new Vector3(obstacle.transform.localPosition.x, obstacle.transform.localPosition.y, offset);
                obstacle.transform.localScale = new Vector3(bounds, height, worldSize);
                if (spawnOrb == true) {
                    orb.transform.localPosition = new Vector3(orbOffset, orbHeight, bounds / -2);
                }
            }
        }
        else if (sensorPos - (spawnOffset / 2) > worldSize) {
            float bounds;
            // Example with thickness 2, worldSize 20 and z 10.5: overshoot 0.5, depth 1.5, cube
            // centred at z 9.25.
            bounds = thickness - Mathf.Clamp(Mathf.Abs(Mathf.Abs(pos) - (worldSize / 2)), 0, thickness);
            float offset = -(bounds / 2);
            Debug.Log("phase2");
            if (mode == 0 || mode == 2) {
                if (mode == 0 || mode == 1) {
                    obstacle.transform.position = new Vector3(obstacle.transform.position.x, obstacle.transform.position.y, worldSize / 2 + offset);
                }
                if (mode == 2 || mode == 3) {
                    obstacle.transform.position = new Vector3(obstacle.transform.position.x, obstacle.transform.position.y, -worldSize / 2 - offset);
                }
                obstacle.transform.localScale = new Vector3(worldSize, height, bounds);
            }
            else {
                if (mode == 0 || mode == 1) {
                    obstacle.transform.position = new Vector3(worldSize / 2 + offset, obstacle.transform.position.y, obstacle.transform.position.z);
                }
                if (mode == 2 || mode == 3) {
                    obstacle.transform.position = new Vector3(-worldSize / 2 - offset, obstacle.transform.position.y, obstacle.transform.position.z);
                }
                obstacle.transform.localScale = new Vector3(bounds, height, worldSize);
            }
            // Mathf.Round turns a depth such as 0.4 into 0, so the wall is removed just before its
            // depth reaches zero.
            if (Mathf.Round(bounds) <= 0) {
                // orb compares equal to null once its object has been destroyed. Only an orb still
                // present when the wall leaves costs the player the game.
                if (orbFailKill == true && orb != null) {
                    GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
                }
                Destroy(gameObject);
            }
        }
        else {
            // Phase 3, fully inside: the cube keeps full thickness, and the wall becomes deadly if
            // wallMode is "kill".
            Debug.Log("phase3");
            killing = true;
            if (mode == 0 || mode == 2) {
                obstacle.transform.localScale = new Vector3(worldSize, height, thickness);
            }
            else {
                obstacle.transform.localScale = new Vector3(thickness, height, worldSize);
            }
        }
    }
    public void OnTriggerStay(Collider col)
    {
        // Matches only a collider named "sensor bottom"; its parent must carry the
        // CharacterController that gets moved.
        if (col.name == "sensor bottom") {
            if (wallMode == "kill" && killing == true) {
                GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
            }
            Debug.Log("STAY");
            Debug.Log(col.gameObject.transform.parent.gameObject.name);
            // The push follows each mode's travel direction (-Vector3.left is +x) and is scaled by
            // grip, so grip 0 gives no push.
            if (mode == 0) {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(Vector3.forward * moveSpeed * grip * Time.deltaTime);
            }
            if (mode == 2) {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(-Vector3.forward * moveSpeed * grip * Time.deltaTime);
            }
            if (mode == 1) {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(-Vector3.left * moveSpeed * grip * Time.deltaTime);
            }
            if (mode == 3) {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(Vector3.left * moveSpeed * grip * Time.deltaTime);
            }
            // While the sensor stays on it, the wall moves vertically by weightScale per second,
            // downward when that value is negative.
            transform.Translate(Vector3.up * weightScale * Time.deltaTime);
        }
    }

    public int maxSize = 20;
}
