/*
 * Drives the player each frame through a CharacterController. It reads tuning values from the
 * current settings preset and moves the player forward and back along its facing. It also handles
 * counted jumps that recharge on the ground, a teleport that is aimed while held and fires on
 * release, projectiles and the menu key. Bindings are looked up by name in
 * dataManager.Instance.controlsDict. The lose conditions here (crushed between opposite sensors,
 * falling below y -13, pressing R) call playerLost, which other scripts can call as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
    public float moveSpeed;
    public float jumpForce;
    public float teleDistance;
    public float scrollScale;
    public float jumpDelay;
    public float currJumpDelay;

    public int maxNumJumps;
    public int currNumJumps;

    private int top; 
    private int bottom;
    private int left;
    private int right;

    public CharacterController controller;
    private Vector3 moveDirection;
    public float gravityScale;
    public GameObject sensorPosX;
    public GameObject sensorNegX;
    public GameObject sensorPosZ;
    public GameObject sensorNegZ;
    public GameObject projectile;
    public GameObject projectileContainer;
    public GameObject orbHolder;
    public GameObject hoverCube;

    public GameObject camera;

    public float scroll;
    public bool enableTele;
    public bool enableScroll;
    public bool jumpInAir;
    public GameObject scoreController;
    public eventManager eventManager;

    /// <summary>
    /// Jump state: 1 while a jump is in progress (also the starting value), 2 once the controller
    /// reports grounded; jumps only recharge in state 2.
    /// </summary>
    public int status = 1;
    List<GameObject> currentCollisions = new List<GameObject>();

    public bool crabWalk;
    public bool collToggle;
    public bool remap;
    private bool hasHitGround;

    /// <summary>
    /// Copies tuning values out of the current preset by label. Every label must exist, since
    /// List.Find returns null for a missing one and the .value access then throws. Start runs this
    /// before it seeds currNumJumps and currJumpDelay from these values.
    /// </summary>
    public void pullVars()
    {
        maxNumJumps = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerMaxNumJumps").value;
        moveSpeed = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerMoveSpeed").value;
        jumpForce = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerJumpSpeed").value;
        teleDistance = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerTeleportDistance").value;
        scrollScale = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerTeleportScrollScale").value;
        jumpDelay = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerJumpChargeTime").value;

        enableTele = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "playerTeleport").value;
        enableScroll = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "playerTeleportScroll").value;
        jumpInAir = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "playerJumpInAir").value;
        collToggle = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "collisionsToggle").value;
    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();
        crabWalk = true;

        controller = GetComponent<CharacterController>();
        remap = true;
        currNumJumps = maxNumJumps;
        currJumpDelay = jumpDelay;
    }

    // Update is called once per frame
    void Update()
    {
        if (collToggle)
        {
            // A loss needs crushables touching both sensors of one axis at the same time; contact
            // on one side only, or on two adjacent sides, does not count.
            if (sensorPosX.GetComponent<PlayerSensorScript>().hit && sensorNegX.GetComponent<PlayerSensorScript>().hit)
            {
                Debug.LogFormat("LOSE COLLISION");
                playerLost();
            }

            if (sensorPosZ.GetComponent<PlayerSensorScript>().hit && sensorNegZ.GetComponent<PlayerSensorScript>().hit)
            {
                Debug.LogFormat("LOSE COLLISION");
                playerLost();
            }
        }

        if (transform.position.y < -13)
        {
            playerLost();
        }

        // hasHitGround stays set, so onPlayerHitGround fires only on the first frame the player is
        // below y 2.
        if (transform.position.y < 2 && !hasHitGround)
        {
            hasHitGround = true;
            eventManager.onPlayerHitGround.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            playerLost();
        }

        // Pressing the teleport key resets the sideways offset, so each teleport starts aimed
        // straight ahead.
        if (Input.GetKeyDown(dataManager.Instance.controlsDict["keyButton2"])) scroll = 0;

        if (Input.GetKey(dataManager.Instance.controlsDict["keyButton2"]) && enableTele)
        {
            if (enableScroll) scroll += Input.GetAxis("Mouse ScrollWheel");

            // Target is teleDistance ahead plus scroll * scrollScale to the right. Example:
            // teleDistance 5, scroll 0.2 and scrollScale 10 put the cube 5 ahead and 2 to the
            // right; a negative scroll aims left.
            hoverCube.transform.position = transform.position + (transform.forward * teleDistance) + (transform.right * scroll * scrollScale);
            hoverCube.GetComponent<MeshRenderer>().enabled = true;
            hoverCube.transform.rotation = Random.rotation;
        }
        else
        {
            hoverCube.GetComponent<MeshRenderer>().enabled = false;
        }

        // The teleport happens on release, where the hover cube was last shown.
        if (Input.GetKeyUp(dataManager.Instance.controlsDict["keyButton2"]) && enableTele)
        {
            Debug.Log("dash");
            Debug.Log(transform.position);
            controller.enabled = false; //cc must be disabled when setting transform position 
            // Uses the same offset as the preview; scroll still holds its last value on the
            // release frame because it is only reset on the next press.
            controller.transform.position += (transform.forward * teleDistance) + (transform.right * scroll * scrollScale); //keyButton 2 forward
            controller.enabled = true;
        }

        if (Input.GetKeyDown(dataManager.Instance.controlsDict["keyOptionsMenu"]))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
        }

        if (Input.GetKeyDown(dataManager.Instance.controlsDict["keyButton1"]))
        {
            GameObject proj = Instantiate(projectile);
            proj.transform.parent = projectileContainer.transform;
            proj.transform.position = transform.position + Vector3.up;
        }

        // While grounded the delay counts down, and once it drops below zero one jump is restored
        // and the delay restarts. Example: jumpDelay 0.5, maxNumJumps 2 and no jumps left give 1
        // jump after about 0.5 s and 2 after about 1 s. If the delay ran out while jumps were
        // full, it stays below zero, so a used jump returns on the first grounded frame.
        if (status == 2)
        {
            if (currJumpDelay >= 0)
            {
                currJumpDelay -= Time.deltaTime;
            }
            else if (currNumJumps < maxNumJumps)
            {
                currNumJumps += 1;
                currJumpDelay = jumpDelay;
                if (currNumJumps != maxNumJumps)
                {
                    currJumpDelay = jumpDelay;
                }
            }
        }

        // Vertical speed carries over between frames, so it is saved before the horizontal part is
        // rebuilt from input.
        var storeY = moveDirection.y;

        int forwardAxis = System.Convert.ToInt32(Input.GetKey(dataManager.Instance.controlsDict["keyUp"]));
        int backwardAxis = System.Convert.ToInt32(Input.GetKey(dataManager.Instance.controlsDict["keyDown"]));
        Debug.LogFormat("up down {0} {1}",forwardAxis,backwardAxis);

        // Up gives 1 and down gives -1; holding both or neither gives 0, which normalizes to a
        // zero vector and stops horizontal motion.
        moveDirection = transform.forward * (forwardAxis + (-1 * backwardAxis));

        moveDirection = moveDirection.normalized * moveSpeed;
        moveDirection.y = storeY;

        // The ground jump applies only with jumpInAir off; with it on, the branch below handles
        // jumps anywhere.
        if (controller.isGrounded)
        {
            if (status == 1)
            {
                status = 2;
            }

            moveDirection.y = 0f;
            if (!jumpInAir && Input.GetKeyDown(dataManager.Instance.controlsDict["keyJump"]) && currNumJumps > 0)
            {
                status = 1;
                currNumJumps -= 1;
                moveDirection.y = jumpForce;
            }
        }

        if (jumpInAir && Input.GetKeyDown(dataManager.Instance.controlsDict["keyJump"]) && currNumJumps > 0)
        {
            status = 1;
            currNumJumps -= 1;
            moveDirection.y = jumpForce;
        }
        // Gravity is added every frame, grounded or not, scaled 13 times: with gravity -9.81 that
        // is about -127.5 units per second squared, which also keeps the controller pressed onto
        // the ground.
        moveDirection.y = moveDirection.y + (Physics.gravity.y * 13f * Time.deltaTime);

        controller.Move(moveDirection * Time.deltaTime);

        if (transform.position.y < -20)
        {
            transform.position = new Vector3(0,20,0);
        }
    }

    /// <summary>
    /// Saves rawScore as finalScore in the settings Vars, stops game time with timeScale 0 and
    /// starts the camera's PauseCamera coroutine.
    /// </summary>
    public void playerLost()
    {
        SettingsScript.Instance.Vars["finalScore"] = scoreController.GetComponent<ScoreController>().rawScore;
        Time.timeScale = 0;
        StartCoroutine(camera.GetComponent<CameraController>().PauseCamera());
    }
}
