using UnityEngine;

public class ForgeController : UIViewController
{
    private ForgeOpen openPage;

    [SerializeField]
    private TabController tabController;

    /// <summary>
    /// 当前界面
    /// </summary>
    [HideInInspector]
    public ForgeOpen currentPage;
    
    public void OnClickRuleButton()
    {
        DataPort.tip.ViewExplain((int)currentPage);
    }

    public void CallBeforeEnterState()
    {
        if (UIViewPipeline.Get("Forge", false) != null)
        {
            openPage = (ForgeOpen)UIViewPipeline.Get("Forge", false);
            currentPage = openPage;
        }
    }

    /// <summary>
    /// Shows the tab that matches the ForgeOpen page read in CallBeforeEnterState; any value other
    /// than COMPOSE opens the decompose tab.
    /// </summary>
    public void CallAfterEnterState()
    {
        if (openPage == ForgeOpen.COMPOSE)
        {
            tabController.OnSwitchTab(0);
            UIViewSwitcher.SetState("ForgeCompose", ViewState.Show);
        }
        else
        {
            tabController.OnSwitchTab(1);
            UIViewSwitcher.SetState("ForgeDecompose", ViewState.Show);
        }
    }

    public void SwitchPage(int page)
    {

    }

    public void OnClickClose()
    {
        MainController.CloseUI(PageName.Forge);
    }
}
