using UnityEngine;

public class PlayerTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");

        // Axis input runs from -1 to 1, so each frame moves up to 20 × fixedDeltaTime units.
        transform.Translate(new Vector3(20 * h * Time.fixedDeltaTime, 20 * v * Time.fixedDeltaTime, 0));
    }
}
