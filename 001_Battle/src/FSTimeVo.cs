using LitJson;
using UnityEngine;

/// <summary>
/// 王者杯的时间
/// </summary>
public class FSTimeVo : MonoBehaviour
{
    public int timeShowLast;         //倒数前显示时间
    public int timeReady;             //报名阶段时间
    public int timeQualifying;        //人围投票阶段时间    
    public int timeQualifyingResult;  //人围投票结果公布阶段时间   
    public int timeBetting;           //积分靠前4投注时间    
    public int time16;                //16强结束时间    
    public int time8;                 //8强结束时间    
    public int time4;                 //4强结束时间    
    public int time2;                 //决赛结束时间      
    public int timeShow;              //最终结果时间    
    public int timeMatchNext;         //赛程下一轮阶段时间    
}
