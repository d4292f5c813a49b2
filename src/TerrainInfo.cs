/*
 * Serializable road data: a list of Info entries, each a terrain type with float positions.
 */
using System.Collections.Generic;
using UnityEngine;

//路的参数
[System.Serializable]
public  class Info
{
    public TerrainSortType type;
    public List<float> POS;
}

//地形
public class TerrainInfo : ScriptableObject
{
    public List<Info> infos = new List<Info>();

}
