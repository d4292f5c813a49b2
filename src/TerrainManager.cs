/*
 * Repositions three terrain pieces along z using position presets loaded from the TerrainInfo
 * resource. Start maps the first six infos entries to keys 1 to 6, then switches terrain if the
 * saved switch_terrain flag is 1. SwitchTerrain picks a key at random, moves the pieces, and
 * records the matching TerrainSortType.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainManager : MonoBehaviour
{
    public List<Transform> terrains = new List<Transform>();
    Dictionary<int, Transform> terrainDict = new Dictionary<int, Transform>();


    Dictionary<int, List<float>> PosInfos= new Dictionary<int, List<float>>();

    TerrainInfo terrainInfo;

    TerrainSortType CurrTerrainType;

    // Start is called before the first frame update
    void Start()
    {
        terrainInfo = Resources.Load<TerrainInfo>("TerrainInfo");


        // Needs at least six infos entries, each POS holding at least three values, or this and
        // SwitchTerrain throw.
        PosInfos.Add(1, terrainInfo.infos[0].POS);
        PosInfos.Add(2, terrainInfo.infos[1].POS);
        PosInfos.Add(3, terrainInfo.infos[2].POS);
        PosInfos.Add(4, terrainInfo.infos[3].POS);
        PosInfos.Add(5, terrainInfo.infos[4].POS);
        PosInfos.Add(6, terrainInfo.infos[5].POS);

        if (PlayerPrefs.GetInt("switch_terrain", 0) == 1)
        {
            SwitchTerrain();
        }
    }

    public void SwitchTerrain()
    {
        //随机获得类型
        int _type = Random.Range(1, 7);
      
        // Random.Range with ints excludes the upper bound, so _type is 1 to 6, matching every key
        // in PosInfos.
        terrains[0].position = new Vector3(0, 0, PosInfos[_type][0]);
        terrains[1].position = new Vector3(0, 0, PosInfos[_type][1]);
        terrains[2].position = new Vector3(0, 0, PosInfos[_type][2]);

        if (_type == 1)
        {
            CurrTerrainType = TerrainSortType.A;
        }
        else if (_type == 2)
        {
            CurrTerrainType = TerrainSortType.B;
        }
        else if (_type == 3)
        {
            CurrTerrainType = TerrainSortType.C;
        }
        else if (_type == 4)
        {
            CurrTerrainType = TerrainSortType.D;
        }
        else if (_type == 5)
        {
            CurrTerrainType = TerrainSortType.E;
        }
        else if (_type == 6)
        {
            CurrTerrainType = TerrainSortType.F;
        }

        Debug.Log("转换完成: " + _type);

    }

    void SpliteSerialNum()
    {

    }
    // Update is called once per frame
    void Update()
    {
       
       
       
        
    }
}
