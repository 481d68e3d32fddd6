/*
 * Same follow camera as the in-game one, but with a larger offset (0, 50, 54) that places it
 * higher and farther back. It also calls an info board's UpdatePos at the end of every LateUpdate.
 * Mouse X yaws the target and Mouse Y pitches the pivot within the view-angle limits. Mode 0
 * follows, 1 freezes and 2 zooms. PauseCamera steps from 0 to 1 to 2 and then loads the lose scene
 * through the LevelLoader object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectCamera : MonoBehaviour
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

    public GameObject infoBoard;
    
    // Use this for initialization
    void Start()
    {
        mode = 0;
        offset = new Vector3(0, 50, 54);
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
            // Euler x runs from 0 to 360, so readings under 180 are downward tilt and are capped
            // at maxViewAngle. Upward tilt reads above 180 and is handled below.
            if (pivot.rotation.eulerAngles.x < 180f)
            {
                pivot.rotation = Quaternion.Euler(maxViewAngle, 0, 0);
            }
        }
        if (pivot.rotation.eulerAngles.x > 180f)
        {
            // With minViewAngle 30, a reading of 300 (60 degrees upward) is raised to 330.
            if (pivot.rotation.eulerAngles.x < 360f - minViewAngle)
            {
                pivot.rotation = Quaternion.Euler(360f - minViewAngle, 0, 0);
            }
        }
        // Move the camera based on the current rotation of the target & the original offset
        float desiredAngleY = target.eulerAngles.y;
        
        Quaternion rotation =
            Quaternion.Euler(70, desiredAngleY, 0);
        
        
        // Mode 1 matches neither branch, so the camera freezes while PauseCamera waits.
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
            // Uses unscaled time so the zoom continues at timeScale 0, at about 12 degrees per
            // second.
            GetComponent<Camera>().fieldOfView -= 0.2f * Time.unscaledDeltaTime * 60;
        }
        // Runs in every mode, after the camera has been placed for this frame.
        infoBoard.GetComponent<levelSelectInfoScreen>().UpdatePos();
    }

    public IEnumerator PauseCamera()   
    {
        // Only acts from mode 0, so repeated calls are ignored. It must be started through
        // StartCoroutine.
        if (mode == 0)
        {
            mode = 1;
            
            Debug.Log("Pre yeild");
            GetComponent<Camera>().fieldOfView += 10;
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine(ZoomIn());
            yield return new WaitForSecondsRealtime(1);
            
            LevelLoader.GetComponent<LevelLoader>().LoadLevel("loseScreen");
        }
    }   //triggered by player colliding with cube
            
    public IEnumerator ZoomIn()  //run at beginning of mode 2
    {
        // StartCoroutine runs this synchronously up to the yield, so the zoom begins on the next
        // LateUpdate.
        mode = 2;
	yield return null;
    }
            

}
