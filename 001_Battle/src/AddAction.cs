/// <summary>
/// Constructing an instance runs the whole buy-action prompt at once. It subtracts purchases
/// already made from the VIP tier's buyPhyT limit. If any remain, it reads the cost row for the
/// next purchase and asks for confirmation; if none remain, it offers to open the VIP screen. On
/// confirm, OnEnter checks spar against the stored cost before calling the "Main.addAction" API.
/// The callback reads the cost row again and shows the action gained as an award list. Rows come
/// from base_cost_get with type 1 and the next purchase number, so after 2 purchases it reads
/// num=3.
/// </summary>
public class AddAction
{
    bool isMax = false;
    int cost;
    public AddAction()
    {
         Init();
    }
    void Init()
    {
        string content;
        int vip = DataPort.user.data.vip;
        // Remaining purchases: a limit of 5 with 5 used gives 0, which sets isMax and takes the
        // VIP branch.
        int num = GetTotalAddAction(vip)-DataPort.user.data.numAddAction;
        isMax = num <= 0;
        if (!isMax)
        {
            Base_cost_get data = DB.DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1).ToString(), string.Empty);
             cost =  data.cost;
            content = GetContent(data.cost,data.get,vip,num);
            DataPort.tip.ViewAnswer(content, OnEnter);
        }
        else
        {
            content = GetContent();
            DataPort.tip.ViewAnswerGo(content, Language.Get(42005), () => { MainController.OpenUI("VIP"); });
        }
    }
    void OnEnter()
    {
        if (!isMax)
        {
            if (cost<=DataPort.user.data.spar)
            {
                SocketController.api("Main.addAction", null, AddActionCb);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(14));
            }
        }
    }

    private void AddActionCb(LitJson.JsonData d)
    {
        Base_cost_get data = DB.DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1).ToString(), string.Empty);
        DataPort.tip.ViewAwardList("action:" + data.get);
    }

    int GetTotalAddAction(int vip)
    {
        Base_vip dataVip = DataPort.vip.SelectFirstBase(int.Parse(vip.ToString()));
        return dataVip.buyPhyT;
    }
    string GetContent()
    {
        return Language.Get(42004);
    }
    string GetContent(int cost, int action, int vip, int num)
    {
        return Language.Get(42010, new string[] { cost.ToString(), action.ToString(), vip.ToString(), num.ToString() });
    }
}
