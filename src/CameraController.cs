using UnityEngine;

/// <summary>
/// Follows the ball, closing Damping × deltaTime of the gap each frame. A speed gate lowers Damping
/// to 5 and opens the speed effect; PlayerController brings Damping back to 15, and the effect goes out.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    public Transform target;
    public GameObject speedEffect;
    public float Damping = 15;

    private Vector3 offset;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        offset = transform.position - target.position;
    }

    public void OpenEffect()
    {
        speedEffect.SetActive(true);
    }

    void LateUpdate()
    {
        transform.position += (target.position + offset - transform.position) * (Damping * Time.deltaTime);
        if (Damping >= 15)
        {
            speedEffect.SetActive(false);
        }
    }
}
