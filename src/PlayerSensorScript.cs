/*
 * Tracks whether any object tagged Crushable is inside this trigger and exposes the result as hit,
 * which PlayerController reads for its crush check.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSensorScript : MonoBehaviour
{
    public bool hit;
    Quaternion iniRot;
    Vector3 iniPos;
    List<GameObject> currentCollisions = new List<GameObject>();

    void Start()
    {
        iniRot = this.transform.rotation;
        iniPos = this.transform.localPosition;
    }

    /// <summary>
    /// Each frame this restores the starting world rotation and a fixed world offset from the
    /// parent, so the sensor stays on the same world side of the player however the player turns.
    /// </summary>
    void LateUpdate()
    {
        transform.rotation = iniRot;
        transform.position = transform.parent.position + iniPos;
        // A crushable destroyed or deactivated inside the trigger sends no exit, so it is dropped here.
        currentCollisions.RemoveAll(x => x == null || !x.activeInHierarchy);
        hit = currentCollisions.Count > 0 ? true : false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Crushable")
        {
            // Each entry or exit recomputes hit from the list count, so two overlapping crushables
            // keep hit true until both have left.
            currentCollisions.Add(col.gameObject);
            hit = currentCollisions.Count > 0 ? true : false;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Crushable")
        {
            currentCollisions.Remove(col.gameObject);
            hit = currentCollisions.Count > 0 ? true : false;
        }
    }
}
