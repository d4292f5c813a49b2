/*
 * Each frame, places this UI element 100 pixels above the target's screen position.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerHud : MonoBehaviour
{
    public Transform target;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        Vector3 pos = Camera.main.WorldToScreenPoint(target.position);//将世界坐标转为屏幕坐标
        Debug.Log(pos);
        transform.GetComponent<RectTransform>().anchoredPosition = pos+new Vector3(0,100,0);
    }
}
