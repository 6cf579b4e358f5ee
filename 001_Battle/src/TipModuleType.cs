public enum TipModuleType
{
    FS, //发送体力
    GUILDFIGHT, //公会战
    MAID, //女仆
}
