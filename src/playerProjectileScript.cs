using UnityEngine;

public class playerProjectileScript : MonoBehaviour
{
    public SphereCollider sphereCol;
    public Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        // Adds the collider at runtime, and the Rigidbody must already be on the prefab.
        sphereCol = gameObject.AddComponent<SphereCollider>();
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        rb.mass *= 3;
        // A single impulse along local up, at triple mass.
        rb.AddForce(transform.up * 100f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
