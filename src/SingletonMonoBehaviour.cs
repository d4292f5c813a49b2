/*
 * The instance getter creates T on a GameObject named SingletonMonoBehaviour. It looks for that
 * object in the scene first. If none exists, it creates one and marks it DontDestroyOnLoad. Awake
 * records the component as the instance.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    protected static T _classInstance;

    public static T instance 
    {
        get
        {
            if (_classInstance == null)
            {
                // シーン上にオブジェクトがあるか探す
                GameObject go = GameObject.Find("SingletonMonoBehaviour");

                if (!go)
                {
                    // 無かったら生成
                    go = new GameObject("SingletonMonoBehaviour");
                    DontDestroyOnLoad (go);
                }
                _classInstance = go.AddComponent<T>();
                _classInstance.enabled = true;
            }
            return _classInstance;
        }
    }

    protected virtual void Awake()
    {
        _classInstance = GetComponent<T>();
    }

	void Start () {
		
	}
}
