using UnityEngine;

public class MouseTest : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unity calls this only when a click hits a collider on this object.
    /// </summary>
    private void OnMouseDown() {
        Debug.Log("ddddddddd");
    }
}
