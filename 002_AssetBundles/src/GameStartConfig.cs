using UnityEngine;
/// <summary>
/// 游戏启动时的配置
/// </summary>
public class GameStartConfig : MonoBehaviour {

    public static GameStartConfig Instance;

    /// <summary>
    /// 遊戲版本號
    /// </summary>
    public string GameVersion = "0.0.0";

    void Awake()
    {
        // The last instance to wake overwrites Instance; duplicates are never rejected.
        Instance = this;
    }
}
