/*
 * Scales the orb uniformly to the preset's orbScoreRadius. When a collider named exactly "Player"
 * enters the orb, it adds 1 to that player's raw score and destroys the orb.
 */
using UnityEngine;

public class OrbScript : MonoBehaviour
{
    public GameObject scoreController;

    public float radius;

    // Start is called before the first frame update
    void Start()
    {
        radius = SettingsScript.Instance.currPreset.vars.f.Find ( x => x.label == "orbScoreRadius").value;
        transform.localScale = new Vector3(radius,radius,radius);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
 private void OnTriggerEnter(Collider col){
        
        if (col.name == "Player") {
            PlayerController playerControl = col.gameObject.GetComponent<PlayerController>();
            // Scores through the colliding player's scoreController reference.
            playerControl.scoreController.GetComponent<ScoreController>().rawScore += 1;
            Destroy(gameObject);
        }
    }

}
