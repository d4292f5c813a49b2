using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;    
    public float rotationDamping = 3.0f;



    void LateUpdate()
    {
        // Unity's bool check also treats a destroyed target as missing.
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;//跟随物体的角度值   
        float wantedHeight = target.position.y + height;//高度
        float currentRotationAngle = transform.eulerAngles.y;//当前相机角度值  
        float currentHeight = transform.position.y;//高度        
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);//相机角度
        // Damping times deltaTime is the fraction closed per frame: 2 at 60 fps moves about 3.3%
        // of the height gap.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);//相机距离地面高度
        // The camera sits distance behind the target, turned by the damped angle; height is smoothed.
        transform.position = target.position;//位置
        transform.position -= Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);//相机位置
        transform.LookAt(target);//相机朝向

    }
}
