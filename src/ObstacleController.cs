using UnityEngine;

/// <summary>
/// A box that spawns on one edge of the 20 by 20 area, moves straight across at moveSpeed, and is
/// destroyed after it leaves.
/// </summary>
public class ObstacleController : MonoBehaviour
{
    public float moveSpeed;
    public int mode; //used for spawning obstacles on all directions
    // Start is called before the first frame update
    void Start()
    {
        var height = 0.9f;
        Debug.Log(mode);

        // Any mode other than 0 to 3 keeps the prefab's own placement and facing.
        switch (this.mode)
        {
            //mode determines direction of travel
            default:
                break;
            case 0:    //spawn box in center moving up (positive z)

                transform.position = new Vector3(0, height, -10f);        
                break;

            case 1:   //spawn box moving right (positive x)
                
                transform.Rotate(0, -90, 0);
                transform.position = new Vector3(10f, height, 0);
                break;

            case 2:     //spawn box moving down (negative z)
                
                transform.Rotate(0, -180, 0);
                transform.position = new Vector3(0, height, 10f);
                break;

            case 3:    //spawn box moving left (negative x)
                
                transform.Rotate(0, 90, 0);
                transform.position = new Vector3(-10f, height, 0);
                break;
        }
        
        
    }

    // Update is called once per frame
    void Update()
    {   Vector3 oldPos = transform.position;
        //move the box
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);

        // The test uses the position from before this frame's move, so removal happens one frame
        // after the box crosses the edge.
        if (oldPos.x > 10 || oldPos.x < -10 || oldPos.z > 10 || oldPos.z < -10)   //cube gets despawned after leaving the playing area
        {
            Destroy(gameObject);
        }
    }
}
