using UnityEngine;

/// <summary>
/// Tells every child obstacle to run PhaseStart on the next frame.
/// </summary>
public class scriptObstacleContainer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void UpdateChildrenVars()
    {
        Debug.Log("Updating all obstacles..");
        for(int i=0; i<this.transform.childCount; i++)
        {
            // Uses the first MonoBehaviour on each child. It must define PhaseStart, or Invoke
            // only logs an error.
            this.transform.GetChild(i).gameObject.GetComponent<MonoBehaviour>().Invoke("PhaseStart",0);
        }
    }
}
