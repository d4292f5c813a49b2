//商店的三个升级模块
public enum ModuleType
{
    /// <summary>
    /// MainScene names each module's object and icon sprite after these members.
    /// </summary>
    SpeedUp,
    GoldEarn,
    OffEarn
}
