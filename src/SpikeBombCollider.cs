using UnityEngine;

public class SpikeBombCollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Matches on the object name Player and then looks it up again by its root path.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col.name == "Player")
        {
            Debug.Log("SPIKE BOMB COLLIDE");
            GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
        }
    }
}
