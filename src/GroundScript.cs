using UnityEngine;

public class GroundScript : MonoBehaviour
{
    public float worldSize ;
    public float groundRotSpeed;

    // Start is called before the first frame update
    void Start()
    {
        groundRotSpeed = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "groundRotSpeed").value;
        worldSize = (float)SettingsScript.Instance.GetCalculation("worldSize");
        // The base size of 14.14 matches a worldSize of 20, and the scale grows in proportion from
        // there.
        transform.localScale = new Vector3(14.14F,0.2F,14.14F) * (worldSize / 20);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * groundRotSpeed * Time.deltaTime);
    }
}
