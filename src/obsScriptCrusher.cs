/*
 * Runs a crusher hazard: two cubes sit on opposite edges of the area, at a random point across it.
 * They wait, then stretch until each spans the full width, and shrink back before the object is
 * destroyed. Start picks the axis and position and draws two pairs of line markers between the
 * cubes' side faces, white under topLasers and red under bottomLasers. Update counts down
 * currDelay, lowers the white markers during the wait, and eases both cubes toward targSize. Modes
 * 0, 1 and 2 set targSize to 1, worldSize and 1 in turn.
 */
using UnityEngine;

public class obsScriptCrusher : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public GameObject topCube;
    public GameObject bottomCube;
    public GameObject bottomLasers;
    public GameObject topLasers;
    public GameObject obstacleContainer;
    public float currPos;
    /// <summary>
    /// Time left in the current mode, refilled from delay1, delay2 or delay3 as the mode advances.
    /// </summary>
    public float currDelay;
    public float worldSize;
    public float delay1;
    public float delay2;
    public float delay3;
    public float targSize;
    public float growScale;
    /// <summary>
    /// 0 waiting, 1 growing, 2 shrinking; when currDelay runs out in mode 2 the object is
    /// destroyed.
    /// </summary>
    public int mode;
    /// <summary>
    /// 1 puts the cubes on the z edges and places the crusher along x; 0 does the reverse.
    /// </summary>
    public int axis;
    public float width;
    public GameObject laserWhite;
    private LineRenderer lineWhite;

    public void pullVars()
    {
        // Reads classInfo as assigned, and each label must be present. The world size is used
        // unscaled.
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        delay1 = classInfo.vars.f.Find(x => x.label == "delay1").value;
        delay2 = classInfo.vars.f.Find(x => x.label == "delay2").value;
        delay3 = classInfo.vars.f.Find(x => x.label == "delay3").value;
        width = classInfo.vars.f.Find(x => x.label == "width").value;
        growScale = classInfo.vars.f.Find(x => x.label == "speedScale").value;
    }

    void Start()
    {
        pullVars();
        mode = 0;
        axis = Random.value > 0.5f ? 1 : 0;
        // Stays within 80% of the half-size, e.g. between -8 and 8 for worldSize 20.
        currPos = Random.Range((worldSize/2) * -0.8f, (worldSize/2) * 0.8f);
        currDelay = delay1;
        targSize = 1;
        if (axis == 1) {
            transform.position = new Vector3(currPos, 1, 0);
            
            // Each cube is centred on an edge, so growing its depth to worldSize makes it reach
            // across the whole area and the same distance outside it.
            topCube.transform.localPosition = new Vector3(0, 0, worldSize/2);
            bottomCube.transform.localPosition = new Vector3(0, 0, worldSize/-2);
            topCube.transform.localScale = new Vector3(width, 10, 1);
            bottomCube.transform.localScale = new Vector3(width, 10, 1);

            var p1 = topCube.transform.localPosition;
            var p2 = bottomCube.transform.localPosition;
            
            // Markers run edge to edge along the cubes' two side faces, offset by half the cube
            // width. Both pairs use the same points and differ only in colour and parent, and each
            // lasts 10 seconds.
            StartLaser(topLasers, p1-new Vector3(topCube.transform.localScale.x/2, 0,0), p2 - new Vector3(topCube.transform.localScale.x/2, 0, 0), Color.white, 10f);
            StartLaser(topLasers, p1+new Vector3(topCube.transform.localScale.x/2, 0,0), p2 + new Vector3(topCube.transform.localScale.x/2, 0, 0), Color.white, 10f);
            StartLaser(bottomLasers, p1-new Vector3(topCube.transform.localScale.x/2, 0,0), p2 - new Vector3(topCube.transform.localScale.x/2, 0, 0), Color.red, 10f);
            StartLaser(bottomLasers, p1+new Vector3(topCube.transform.localScale.x/2, 0,0), p2 + new Vector3(topCube.transform.localScale.x/2, 0, 0), Color.red, 10f);
        }
        else {
            transform.position = new Vector3(0, 3, currPos);

            topCube.transform.localPosition = new Vector3(worldSize/2, 0, 0);
            bottomCube.transform.localPosition = new Vector3(worldSize/-2, 0, 0);
            topCube.transform.localScale = new Vector3(1, 10, width);
            bottomCube.transform.localScale = new Vector3(1, 10, width);

            var p1 = topCube.transform.localPosition;
            var p2 = bottomCube.transform.localPosition;

            StartLaser(topLasers, p1-new Vector3(0,0,topCube.transform.localScale.z/2), p2 - new Vector3(0, 0,topCube.transform.localScale.z/2), Color.white, 10f);
            StartLaser(topLasers, p1+new Vector3(0,0,topCube.transform.localScale.z/2), p2 + new Vector3(0, 0,topCube.transform.localScale.z/2), Color.white, 10f);
            
            StartLaser(bottomLasers, p1-new Vector3(0,0,topCube.transform.localScale.z/2), p2 - new Vector3(0,0,topCube.transform.localScale.z/2), Color.red, 10f);
            StartLaser(bottomLasers, p1+new Vector3(0,0,topCube.transform.localScale.z/2), p2 + new Vector3(0,0,topCube.transform.localScale.z/2), Color.red, 10f);
        }
        {
            // Raises the white markers to the top of the 10-high cubes, where their countdown drop
            // in Update begins.
            topLasers.transform.position += new Vector3(0,topCube.transform.localScale.y/2, 0);
        }
    }

    void Update()
    {
        currDelay -= Time.deltaTime;
        // During the wait the white markers fall from half the cube height to 0 as currDelay runs
        // out; e.g. delay1 4 with 1 second gone gives 5 - 0.25 * 5 = 3.75.
        topLasers.transform.localPosition = new Vector3(0, topCube.transform.localScale.y/2 - ((delay1-currDelay)/delay1)*(topCube.transform.localScale.y/2), 0);

        if (axis == 1)
        {
            // Eases toward targSize by growScale of the remaining gap per 1/60 second. At 60 fps
            // with growScale 0.1, a depth of 1 aiming at 20 grows by 1.9 in one frame.
            topCube.transform.localScale += new Vector3(0, 0, ((targSize - topCube.transform.localScale.z) * growScale)* Time.deltaTime * 60);
            bottomCube.transform.localScale += new Vector3(0, 0, ((targSize - bottomCube.transform.localScale.z) * growScale)* Time.deltaTime * 60);
        }
        else
        {
            topCube.transform.localScale += new Vector3(((targSize - topCube.transform.localScale.x) * growScale)* Time.deltaTime * 60, 0, 0);
            bottomCube.transform.localScale += new Vector3(((targSize - bottomCube.transform.localScale.x) * growScale)* Time.deltaTime * 60, 0, 0);
        }


        if (currDelay <= 0)
        {
            if (mode == 0)
            {
                mode = 1;
                currDelay = delay2;
                Debug.Log("GROW");
                targSize = worldSize;
            }
            else if (mode == 1) {
                targSize = 1;
                currDelay = delay3;
                mode = 2;
            }
            else if (mode == 2)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Creates one line as a child of parentObj with its own material, and destroys both after
    /// duration seconds. Points are local to the line object, which sits at the parent's origin, so
    /// moving the parent moves the line.
    /// </summary>
    void StartLaser(GameObject parentObj, Vector3 start, Vector3 end, Color color, float duration = .2f)
    {
        GameObject myLine = new GameObject();
        myLine.transform.parent = parentObj.transform;
        myLine.transform.localPosition = Vector3.zero;
        myLine.AddComponent<LineRenderer>();
        LineRenderer lr = myLine.GetComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Particles/Standard Surface"));
        Destroy(lr.material, duration);
        lr.useWorldSpace = false;
        lr.SetColors(color, color);
        lr.SetWidth(.2f, .2f);
        lr.SetPosition(0, start);
        lr.SetPosition(1, end);
        Destroy(myLine, duration);
    }
}
