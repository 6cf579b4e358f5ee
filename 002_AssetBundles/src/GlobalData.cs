using System.Security.Policy;
using UnityEngine;

public class GlobalData : ScriptableObject
{
    [Header("Debug 模式的开关")]
    [Tooltip("伤害公式Debug输出")]
    public bool debugDamageFormula = false;
    public bool debugCharacterInfo = false;
    public bool debugSpawnScriptInfo = false;
    public bool debugAIInfo = false;
    public bool debugBattleLoadInfo = false;

    [Header("游戏参数")]
    public int channelID = 1;
    public string appIp = "127.0.0.1";
    public string appLocalIp = "127.0.0.1";
    public int appPort = 6000;

    public string photonAppId = string.Empty;

    public string photonIP = "127.0.0.1";
    public string photonLocalIP = "127.0.0.1";
    public int photonPort = 5055;

    public string masterIP = "127.0.0.1";
    public string masterLocalIP = "127.0.0.1";
    public int masterPort = 5001;

    [Header("游戏一些系数常量")]
    [Tooltip("伤害公式系数")]
    public int hurtFactor = 300;

    private static GlobalData instance = null;

    public static GlobalData I
    {
        get
        {
            if (instance == null)
            {
                if (LoadManager.IsLoadLoadManagerAsset)
                {
                    GlobalData none = LoadManager.GetBundleAsset<GlobalData>("data/globaldata", "GlobalData");
                    // Instantiate clones the asset, so changing these fields at runtime leaves the
                    // loaded asset itself untouched.
                    if (none){instance = Instantiate(none);}
                }

                if (instance == null)
                {
                    GlobalData none = Resources.Load<GlobalData>("Data/GlobalData");
                    if (none){instance = Instantiate(none);}
                }
            }
            return instance;
        }
    }

    public static bool ChangeBundleData()
    {
        if (LoadManager.IsLoadLoadManagerAsset)
        {
            GlobalData none = LoadManager.GetBundleAsset<GlobalData>("data/globaldata", "GlobalData");
            if (none)
            {
                // This overwrites any existing copy; when loading fails, the previous instance is
                // kept and false is returned.
                instance = Instantiate(none);
                return true;
            }
        }
        return false;
    }

    public static bool ChangeResourcesData()
    {
        GlobalData none = Resources.Load<GlobalData>("Data/GlobalData");
        if (none)
        {
            instance = Instantiate(none);
            return true;
        }
        return false;
    }
}
