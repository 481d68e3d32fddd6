using UnityEngine;

public class dropShadowScript : MonoBehaviour
{
  public GameObject plane;
  public GameObject player;
  public float maxSize = 2.0f;

  // Start is called before the first frame update
  void Start()
  {
    float size = 0.55f;
    plane.transform.localScale = new Vector3(size/5, size/5, size/5);
  }

  // Update is called once per frame
  void Update()
  {
    // Height 2.4 or less clamps to 0.6; at 6 the size is 1.5, then capped at maxSize.
    float size = Mathf.Clamp(player.transform.position.y/4.0f, 0.6f, maxSize);
    transform.position = new Vector3(player.transform.position.x, 0.6f, player.transform.position.z);
    // Divided by 5, so a size of 1 gives a scale of 0.2.
    plane.transform.localScale = new Vector3(size/5, size/5, size/5);
  }
}
