using UnityEngine;

/// <summary>
/// Widens the drop markers under a falling boulder toward endScale and removes itself once the
/// boulder reaches ground level.
/// </summary>
public class DropIndicatorScript : MonoBehaviour
{
    public GameObject cylinderZ;
    public GameObject cylinderX; //these are the prefabs of the target indicator, local scale here scales them once instantiated
    public GameObject boulder;
    public float endScale = 5;  //scale the indicator should be when the boulder is dropping
    public float startScale;
    public float intervalTime; //these two are unused
    




    // Start is called before the first frame update
    void Start()
    {
        endScale = 5;
        float scale = 0.5f;
        float length = 3;
        // Y scale starts at 0 so the marker grows up from nothing.
        cylinderX.transform.localScale = new Vector3(scale, 0,length);       //instantiate indicator with 0 height

        cylinderZ.transform.localScale = new Vector3(scale,0, length);
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame closes a share of the remaining gap, so growth is fast at first and then
        // slows, approaching endScale without reaching it.
        cylinderX.transform.localScale += new Vector3(0,(endScale - cylinderX.transform.localScale.y) * Time.deltaTime ,0);
        cylinderZ.transform.localScale += new Vector3(0, (endScale - cylinderZ.transform.localScale.y) * Time.deltaTime, 0);        //only scales y parameter to match boulder, same for indicator right above the boulder 

        // The boulder must be assigned and must eventually fall to y <= 0, or this indicator never
        // goes away.
        if (boulder.transform.position.y <= 0)          //once boulder hits ground, or close to it, should stop checking and destroy itself
        {
            Destroy(gameObject);
        }
    }
}
