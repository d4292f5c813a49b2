//地形排列方式，对应 TerrainInfo 的六种排列
public enum TerrainSortType
{
    A,
    B,
    C,
    D,
    E,
    F
}
