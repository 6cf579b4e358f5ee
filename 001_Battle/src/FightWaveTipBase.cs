/// <summary>
/// 战斗波次提示类 Base
/// </summary>
using UnityEngine;
/// <summary>
/// flagEnd is false while a tip is showing and true once its hold time has passed.
/// </summary>
public class FightWaveTipBase:MonoBehaviour
{
    public bool flagEnd{get;protected set;}
}
