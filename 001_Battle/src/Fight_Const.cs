/*
 * Shared battle constants: the start wait time, state name strings and asset bundle keys, plus two
 * static round counters that, unlike the consts, can change at runtime.
 */
using UnityEngine;

public class Fight_Const
{
    /// <summary>
    /// 战斗开始等待时间
    /// </summary>
    public const float startWait = 1.5f;

    //状态
    public const string FightSTAND = "Stand"; //站立
    public const string FightStart = "start"; //登场 
    public const string FightWin = "win"; //胜利 
    public const string FightEnmeny = "enmey"; //失败

    //资源包key
    public const string FightAssetBundleKey = "FightAssetBundleKey";
    public const string FightUnDestroyAssetBundleKey = "FightUnDestroyAssetBundleKey";

    //当前回合数
    public static int CurrentRound = 1;
    //最大回合数
    public static int TtotalRound = 4;
}
