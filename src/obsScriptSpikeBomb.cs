/*
 * Runs one spike bomb through three modes: 0 counts down startDelay while bar markers slide in
 * toward the centre, 1 raises the bomb by jumpHeight and holds it for activeDelay, and 2 sinks it
 * until it drops below y = -50 and is destroyed. Its settings come from classInfo, which the
 * spawner assigns right after Instantiate and before Start runs. When the jump happens, it also
 * destroys any score orb the spawner linked through orb.
 */
using UnityEngine;

public class obsScriptSpikeBomb : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public float startDelay;
    public float activeDelay;
    public float currentDelay;
    public float jumpHeight;
    public float sizeScale;
    public int mode;
    public GameObject spikes1;
    public GameObject spikes2;
    public GameObject laserRed;
    public GameObject laserWhite;
    LineRenderer lineRed;
    LineRenderer lineWhite;
    public GameObject barPosX;
    public GameObject barNegX;
    public GameObject barPosZ;
    public GameObject barNegZ;
    public float laserHeight;
    public float laserHeightMax;
    public Vector3 targetBarLocation;
    public GameObject orb;

    public void pullVars()
    {
        startDelay = classInfo.vars.f.Find(x => x.label == "startDelay").value;
        activeDelay = classInfo.vars.f.Find(x => x.label == "activeDelay").value;
        sizeScale = classInfo.vars.f.Find(x => x.label == "sizeScale").value;
    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();

        currentDelay = startDelay;
        jumpHeight = 1.5f;
        mode = 0;
        // Only x and z are multiplied by sizeScale, so the footprint grows while the height stays
        // the same; sizeScale 2 on a unit-scaled bomb gives (2, 1, 2).
        transform.localScale = new Vector3(sizeScale * transform.localScale.x, transform.localScale.y, sizeScale * transform.localScale.z);
        targetBarLocation = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if(mode == 0)
        {
            float scale = 2.3f;

            float barDis = 0.6f;
            // Each bar's offset is the remaining fraction of startDelay times 2.3: with startDelay
            // 3 and 1.5 s left, the bars sit 1.15 units out, and they reach 0 as the timer
            // expires.
            barPosX.transform.localPosition = new Vector3(currentDelay / startDelay * scale, barDis, 0f);
            barNegX.transform.localPosition = new Vector3(currentDelay / startDelay * -scale, barDis, 0f);
            barPosZ.transform.localPosition = new Vector3(0f, barDis, currentDelay / startDelay * scale);
            barNegZ.transform.localPosition = new Vector3(0f, barDis, currentDelay / startDelay * -scale);

            barPosZ.SetActive(false);
            barNegZ.SetActive(false);
        }
        else
        {
            barPosX.SetActive(false);
            barNegX.SetActive(false);
            barPosZ.SetActive(false);
            barNegZ.SetActive(false);
        }
        


        currentDelay -= Time.deltaTime;
        if(mode == 2)
        {
            // The -0.1 per frame at 60 fps is scaled by deltaTime to 6 units per second, so a bomb
            // raised to y 1.5 takes about 8.6 s to pass -50.
            transform.position += new Vector3(0, -0.1f, 0) * Time.deltaTime * 60;
            if(transform.position.y < -50)
            {
                Destroy(gameObject);
            }
        }

        if(currentDelay <= 0)
        {
            // Mode 1 only switches to sinking, and mode 2 has no case of its own; because
            // currentDelay keeps falling, every later frame lands in default.
            switch (mode)
            {
                case 0:
                    transform.position = new Vector3(transform.position.x, transform.position.y + jumpHeight, transform.position.z);
                    currentDelay = activeDelay;
                    mode = 1;
                    

                    Destroy(lineRed);
                    Destroy(lineWhite);
                    if(orb != null)
                    {
                        Debug.Log("THIS SPIKE BOMB HAS AN ORB ATTACHED");
                        Destroy(orb);
                    }
                    break;

                case 1:
                    mode = 2;
                    break;

                default:
                    break;
            }
        }
    }

    void DrawX(Vector3[] pos)
    {
        lineRed.positionCount = 3;
        lineRed.SetPositions(pos);
        lineWhite.positionCount = 3;
        lineWhite.SetPositions(pos);
    }
}
