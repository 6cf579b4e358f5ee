/*
 * Groups the plan-based activity ports (snatch, shop, lucky game, treasure and egg, plus their
 * logs) into one IPort. Destroy forwards to each sub-port, so a new sub-port field needs a
 * matching call there.
 */
using UnityEngine;

public class Port_ActivityYY : IPort
{
    //许愿盆子
    public Port_PlanSnatch planSnatch = new Port_PlanSnatch();
    public Port_PlanSnatchLog planSnatchLog = new Port_PlanSnatchLog();

    //天神商城
    public Port_PlanShop planShop = new Port_PlanShop();
    //招募商城类型---16
    public int ZHAOMUSHOPTYPE = 16;
    
    //幸运转盘
    public Port_LuckyGame planLuckyGame = new Port_LuckyGame();
    public Port_LuckyGameLog planLuckGameLog = new Port_LuckyGameLog();
    
    //聚宝盆
    public Port_planTreasure planTreasure = new Port_planTreasure();
    public Port_PlanTreasureLog planTreasureLog = new Port_PlanTreasureLog();
    
    //转蛋新玩法
    public Port_GameEgg gameEgg = new Port_GameEgg();
    //商店type 19 转蛋新玩法
    public int TURNNEWTYPE = 19;

    /// <summary>
    /// Calls each sub-port's Destroy in declaration order.
    /// </summary>
    public void Destroy()
    {
        planSnatch.Destroy();
        planSnatchLog.Destroy();
        planShop.Destroy();
        planLuckyGame.Destroy();
        planLuckGameLog.Destroy();
        planTreasure.Destroy();
        planTreasureLog.Destroy();
        gameEgg.Destroy();
    }
}
