/*
 * Runs a bomb that drops under physics and counts down while a small sphere circles it ever
 * closer. It then swells into a flat dome that kills a player inside, and finally grows into a
 * ball that speeds upward until it is destroyed. Start adds the SphereCollider and Rigidbody that
 * make it fall. Update swaps them for a convex trigger MeshCollider once it has landed, and steps
 * mode from 0 to 1 to 2 as currentDelay runs out.
 */
using UnityEngine;

public class obsScriptGrowBomb : MonoBehaviour
{
    public SpawnObjectElement classInfo;
    public float delay1;
    public float delay2;
    public float delay3;
    public float currentDelay;
    public float growTarget;
    public float growScale;
    public int mode; // 0: targetting, 1: exploding, 2: explosion expanding and rising before delete.
    public float upwardSpeed;
    public SphereCollider sphereCol;
    public Rigidbody rb;
    public MeshCollider meshCol;
    public GameObject smallSphere;
    /// <summary>
    /// Random start from 0 to 299 added to the timer in the orbit formulas, so bombs spawned
    /// together circle out of step.
    /// </summary>
    public int counterOffset;

    public void pullVars()
    {
        delay1 = classInfo.vars.f.Find(x => x.label == "delay1").value;
        delay2 = classInfo.vars.f.Find(x => x.label == "delay2").value;
        delay3 = classInfo.vars.f.Find(x => x.label == "delay3").value;
        growTarget = classInfo.vars.f.Find(x => x.label == "maxSize").value;
        growScale = classInfo.vars.f.Find(x => x.label == "growScale").value;
    }
    
    void Start()
    {
        pullVars();
        currentDelay = delay1;
        sphereCol = gameObject.AddComponent<SphereCollider>();
        rb = gameObject.AddComponent<Rigidbody>();
        rb.freezeRotation = true;
        counterOffset = Random.Range(0, 300);
    }

    void Update()
    {
        currentDelay -= Time.deltaTime;

        if (transform.position.y < -0.5f)
        {
            Destroy(gameObject);
        }

        // Counts as landed when vertical speed is about zero below height 5. The Rigidbody is
        // removed here, so this swap happens once.
        if (transform.GetComponent<Rigidbody>() != null && transform.GetComponent<Rigidbody>().velocity.y >= -0.01f && transform.position.y < 5)
        {
            Debug.Log("hit ground");
            Destroy(sphereCol);
            Destroy(transform.GetComponent<Rigidbody>());
            meshCol = gameObject.AddComponent<MeshCollider>();
            meshCol.convex = true;
            meshCol.isTrigger = true;
        }

        switch (mode)
        {
            case 0:
            {
                // The orbit radius shrinks with the countdown, from 3.5 at the start to 0 at zero,
                // e.g. 1.75 halfway. Abs keeps the sphere above the bomb's centre.
                float movDist = 3.5f * (currentDelay / delay1);
                smallSphere.transform.localPosition = new Vector3(movDist * Mathf.Sin((currentDelay + counterOffset) * 3), Mathf.Abs(movDist * Mathf.Sin((currentDelay + counterOffset) * 6)), movDist * Mathf.Sin((currentDelay + counterOffset) * 9));
                break;
            }
            case 1:
                // Eases toward growTarget wide and 0.3 * growTarget high, closing growScale of the
                // gap per second. upwardSpeed is held at 0 so the rise in mode 2 starts from rest.
                transform.localScale += new Vector3((growTarget - transform.localScale.x) * growScale, (growTarget*0.3f - transform.localScale.y) * growScale, (growTarget - transform.localScale.z) * growScale) * Time.deltaTime;
                upwardSpeed = 0;
                break;
            case 2:
                transform.localScale += new Vector3((growTarget - transform.localScale.x) * growScale, (growTarget - transform.localScale.y) * growScale, (growTarget - transform.localScale.z) * growScale) * Time.deltaTime;
                transform.position += new Vector3(0, upwardSpeed, 0) * Time.deltaTime;
                // The speed grows by 0.4 each frame rather than per second, so how fast it climbs
                // depends on the frame rate.
                upwardSpeed += 0.4f;
                // Mode 2 ends only here or at the fall check above; currentDelay running out again
                // changes nothing.
                if (transform.position.y >= 30)
                {
                    Destroy(gameObject);
                }
                break;
        }
        if (currentDelay <= 0)
        {
            if (mode == 0)
            {
                // Removing the Rigidbody stops any fall still in progress. A bomb that has not
                // landed by now never gets its MeshCollider, so OnTriggerStay never kills with it.
                Destroy(transform.GetComponent<Rigidbody>());
                currentDelay = delay2;
                mode = 1;
            }
            else if (mode == 1)
            {
                currentDelay = delay3;
                mode = 2;
            }
        }
        
    }

    public void OnTriggerStay(Collider col)
    {
        if (col.name == "Player")
        {
            // Only a landed bomb in its exploding phase kills, also a player already inside when it
            // starts; the rising phase is harmless.
            if (meshCol != null)
            {
                if (mode == 1)
                {
                    Debug.Log("GROW BOMB COLLIDE");
                    GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
                }
            }
        }
    }
}
