/*
 * Third-person follow camera. Each late frame it turns the target by horizontal mouse movement and
 * pitches a pivot that sits on the target. It then places itself at a fixed offset, rotated by the
 * target's yaw, and looks at the pivot. The mode field acts as a small state machine: 0 follows, 1
 * freezes the camera and 2 narrows the field of view every frame. PauseCamera moves the camera
 * from 0 to 1 to 2 and then asks the LevelLoader object to open the lose scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{ 
    public Transform target;   
    private Vector3 offset;     
    public float rotateSpeed;   
    public Transform pivot;
    public GameObject LevelLoader;
    public float maxViewAngle;
    public float minViewAngle;
    public int validOpening;
    public bool invertY;
    public int mode;

    
    // Use this for initialization
    void Start()
    {
        mode = 0;
        offset = new Vector3(0, 20, 24);
        // Moving the pivot onto the target and parenting it there makes it follow the target's
        // position and yaw from then on.
        pivot.transform.position = target.transform.position;
        pivot.transform.parent = target.transform;
        Cursor.lockState=CursorLockMode.Locked;
        Cursor.visible = false;
    }
  
    void LateUpdate()
    {
        // Get the x position of the mouse & rotate the target
        float horizontal = Input.GetAxis("Mouse X") * rotateSpeed;
        float vertical = Input.GetAxis("Mouse Y") * rotateSpeed;
        
        if (invertY)
        {
            pivot.Rotate(vertical, 0, 0); //how the camera moves
        }
        else
        {
            pivot.Rotate(-vertical, 0, 0); 
        }

        //limit camera movement
        if (pivot.rotation.eulerAngles.x > maxViewAngle)
        {
            // Euler x is reported in the range 0–360, so readings under 180 are downward tilt and
            // readings above 180 are upward tilt. For example, with maxViewAngle 45 a reading of
            // 50 is reset to 45, while 300 passes on to the next check.
            if (pivot.rotation.eulerAngles.x < 180f)
            {
                pivot.rotation = Quaternion.Euler(maxViewAngle, 0, 0);
            }
        }
        if (pivot.rotation.eulerAngles.x > 180f)
        {
            // With minViewAngle 30, a reading of 300 (60 degrees upward) is below 330 and is reset
            // to 330. Either reset replaces the pivot's whole world rotation with a pure pitch.
            if (pivot.rotation.eulerAngles.x < 360f - minViewAngle)
            {
                pivot.rotation = Quaternion.Euler(360f - minViewAngle, 0, 0);
            }
        }
        // Move the camera based on the current rotation of the target & the original offset
        float desiredAngleY = target.eulerAngles.y;
        
        Quaternion rotation =
            Quaternion.Euler(70, desiredAngleY, 0);
        
        
        // Mode 1 matches neither branch, so the camera holds its last pose while PauseCamera is
        // waiting.
        if(mode==0)
       { 
        
        target.Rotate(0, horizontal, 0);
        
        transform.position = target.position - (rotation * offset);   
        
        if (transform.position.y < target.position.y)              //limit how low the camera can go to stay above ground
        {
            transform.position = new Vector3(transform.position.x, target.position.y - .5f, transform.position.z);         
        }                                                           
        
        transform.LookAt(pivot);
       }

        if(mode == 2) {
            // Unscaled time keeps the zoom running even at timeScale 0. The rate is 0.2 degrees
            // per 1/60 s, about 12 degrees per second.
            GetComponent<Camera>().fieldOfView -= 0.2f * Time.unscaledDeltaTime * 60;
        }
    }

    public IEnumerator PauseCamera()   
    {
        // Acts only from mode 0, so calls made during the sequence do nothing. It has to be
        // started with StartCoroutine.
        if (mode == 0)
        {
            mode = 1;
            
            Debug.Log("Pre yeild");
            GetComponent<Camera>().fieldOfView += 10;
            // Realtime waits ignore timeScale. The sequence takes 1.5 s before the load, and the
            // load then adds its own fade.
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(ZoomIn());
            yield return new WaitForSecondsRealtime(1);
            
            LevelLoader.GetComponent<LevelLoader>().LoadLevel("loseScreen");
        }
    }   //triggered by player colliding with cube
            
    public IEnumerator ZoomIn()  //run at beginning of mode 2
    {
        // StartCoroutine runs this up to its yield at once, so mode is already 2 when PauseCamera
        // starts its next wait.
        mode = 2;
	yield return null;
    }
            

}
