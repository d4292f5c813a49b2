using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ModelMove : MonoBehaviour
{
    /// <summary>
    /// Prefab names set in the Inspector; the list starts empty.
    /// </summary>
    public List<string> PrefabNames = new List<string>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
