// Stand-in for the SimpleTouchController joystick asset. While the touch is held, GetTouchPosition is
// the drag from the point where it was pressed, divided by the joystick's radius, at most 1 long.
using UnityEngine;

public class SimpleTouchController : MonoBehaviour
{
    public float radius = 100;
    private Vector2 start;

    public Vector2 GetTouchPosition
    {
        get
        {
            if (!Input.GetMouseButton(0))
            {
                return Vector2.zero;
            }
            Vector2 drag = ((Vector2)Input.mousePosition - start) / radius;
            return drag.magnitude > 1 ? drag.normalized : drag;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            start = Input.mousePosition;
        }
    }
}
