/*
 * Moves an obstacle across the arena from one of four sides while it rises, and removes it once it
 * leaves the ±10 square.
 */
using UnityEngine;

public class RisingObstacleScript : MonoBehaviour
{
    public float moveSpeed;
    public int mode;

    // Start is called before the first frame update
    void Start()
    {
        float yVar = -9f;

        Debug.Log(mode);

        // mode picks the start side and turns the obstacle to face the centre: 0 from z -10, 1
        // from x 10, 2 from z 10, 3 from x -10; other values keep the placed transform.
        switch (mode)
        {
            case 0:
                transform.position = new Vector3(0.0f, yVar, -10.0f);
                break;

            case 1:
                transform.Rotate(0.0f, -90.0f, 0.0f);
                transform.position = new Vector3(10.0f, yVar, 0.0f);
                break;

            case 2:
                transform.Rotate(0.0f, -180.0f, 0.0f);
                transform.position = new Vector3(0.0f, yVar, 10.0f);
                break;

            case 3:
                transform.Rotate(0.0f, 90.0f, 0.0f);
                transform.position = new Vector3(-10.0f, yVar, 0.0f);
                break;

            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 oldPos = transform.position;
        // Both moves are in local space, and since only yaw is applied, up stays world up.
        // Crossing 20 units rises 10, from y -9 to about 1.
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        transform.Translate(Vector3.up * Time.deltaTime * moveSpeed / 2);

        // The check uses the position from before this frame's move with strict bounds, so a start
        // exactly on ±10 is not removed at once.
        if (oldPos.x > 10f || oldPos.x < -10f || oldPos.z > 10f || oldPos.z < -10f)
        {
            Destroy(gameObject);
        }
    }
}
