/*
 * Sizes a trigger zone to the world and tracks whether the object named Player is inside it, but
 * only while the score mode is timeArea. In any other mode the object deactivates itself on its
 * first Update, which also stops any further Updates.
 */
using UnityEngine;

public class scoreAreaScript : MonoBehaviour
{
    public bool entityActive;
    public bool playerInside;
    public string scoreMode;

    // Start is called before the first frame update
    void Start()
    {
        playerInside = false;
        float worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        float scoreArea = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "scoreArea").value;
        scoreMode = (string)SettingsScript.Instance.GetCalculation("scoreMode");
        Debug.LogFormat("MODE: {0}",scoreMode);
        worldSize *= scoreArea;
        // The side scales to worldSize times scoreArea divided by 10, so worldSize 20 with
        // scoreArea 0.5 gives scale 1.
        transform.localScale = new Vector3(worldSize/10, transform.localScale.y, worldSize/10);
        entityActive = scoreMode == "timeArea";
        
    }

    // Update is called once per frame
    void Update()
    {
        if (entityActive)
        {
            Debug.Log(playerInside);
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && entityActive)
        {
            playerInside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.name == "Player" && entityActive)
        {
            playerInside = false;
        }
    }
}
