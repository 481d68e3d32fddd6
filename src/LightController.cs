using UnityEngine;

public class LightController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Keeps the light at a height of at least 5 units.
        if (transform.position.y<5)
        {
            transform.position = new Vector3(transform.position.x, 5, transform.position.z);
        }
    }
}
