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

        // Axis input runs from -1 to 1, so it moves up to 20 units a second.
        transform.Translate(new Vector3(20 * h * Time.deltaTime, 20 * v * Time.deltaTime, 0));
    }
}
