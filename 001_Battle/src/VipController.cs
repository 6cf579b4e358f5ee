/*
 * Opens and runs the VIP panel, which shows either the VIP levels view or the daily VIP gift view.
 * Open records the requested type in a static field and loads or switches the VIP view through
 * UIViewSwitcher. Start reads that field to pick a tab and subscribes to user and VIP data
 * changes; OnDestroy removes those handlers. OnBeforeCall picks up a VipSelectType passed through
 * UIViewPipeline, which chooses the VIP level shown first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the VIP level to preselect; -1 is the default when none is chosen.
/// </summary>
public class VipSelectType
{

    /// <summary> 默认传的值 </summary>
    public int selectVip = -1;

    /// <summary>
    /// 传进来一个选择的VIP等级
    /// </summary>
    /// <param name="_selectVip"></param>
    public VipSelectType(int _selectVip = -1)
    {
        selectVip = _selectVip;
    }
}

public class VipController : MonoBehaviour
{
    [SerializeField]
    VipLvView _vipLvView;
    [SerializeField]
    VipView _vipView;
    [SerializeField]
    VipDailyView _vipDailyView;


    private string curToggleName;

    private VipSelectType vipOepnType;

    /// <summary>
    /// Static, so a value set by Open before the panel exists is still there when Start reads it.
    /// </summary>
    static VIPType currentType = VIPType.OrdinaryVip;

    public static void Open(Transform par, VIPType viptype, ViewState state = ViewState.Show, bool additional = false, bool queued = false)
    {
        currentType = viptype;
        switch (currentType)
        {
            case VIPType.OrdinaryVip:
                // The view is loaded under par the first time; once a child named VIP exists, only
                // its state is changed.
                if (!par.Find("VIP"))
                {
                    UIViewSwitcher.LoadToState(par, "VIP", state, "VIP.VipPanel", additional, queued, false, null);
                }
                else
                {
                    UIViewSwitcher.SetState("VIP", state, "VIP.VipPanel", additional, queued, false, null);
                }
                break;
            case VIPType.DailyVip:
                if (!par.Find("VIP"))
                {
                    UIViewSwitcher.LoadToState(par, "VIP", state, "VIP.DailyVipPanel", additional, queued, false, null);
                }
                else
                {
                    UIViewSwitcher.SetState("VIP", state, "VIP.DailyVipPanel", additional, queued, false, null);
                }
                break;
        }
    }

    // Use this for initialization
    void Awake()
    {
       
    }

    void Start()
    {
           
        _vipLvView.UpdateVipLv();
        // SelectPanel treats 0 as the VIP view and 1 as the daily gift view, so the enum values
        // must match those cases.
        SelectPanel((int)currentType);

        DataPort.user.onValueChanged += UserValueChange;
        DataPort.vip.onValueChange += UserVipValueChange;
    }

    public void OnBeforeCall()
    {
        var vad = UIViewPipeline.Get("VIP");
        if (vad is VipSelectType)
            vipOepnType = vad as VipSelectType;
    }

    void UserValueChange(User obj)
    {
        _vipLvView.UpdateVipLv();
    }

    void OnDestroy()
    {
        DataPort.user.onValueChanged -= UserValueChange;
        DataPort.vip.onValueChange -= UserVipValueChange;
    }

    void UserVipValueChange(User_vip obj)
    {
    }

    /// <summary> 充值Button </summary>
    public void Recharge()
    {

    }

    public void SelectPanel(int _name)
    {
        // Selecting the tab already shown does nothing; the tab is tracked as the string of its
        // number.
        if (curToggleName == _name.ToString())
            return;

        curToggleName = _name.ToString();
        switch (_name)
        {
            case 0:
                //VIP
                _vipDailyView.gameObject.SetActive(false);

                if (vipOepnType != null)
                {
                    // The view receives the level minus one. The default -1 becomes -2 here, while
                    // having no selection object passes -1.
                    _vipView.ShowVipUI(vipOepnType.selectVip - 1);
                }
                else
                {
                    _vipView.ShowVipUI(-1);
                }
                currentType = VIPType.OrdinaryVip;

                break;
            case 1:

                //VIP每日礼包
                _vipView.gameObject.SetActive(false);
                _vipDailyView.ShowDailyView();

                currentType = VIPType.DailyVip;
                break;
        }
    }

    public void ClickCharge()
    {
        // The panel closes before the charge UI opens.
        ClosePanel();
        MainController.OpenUI("Charge");
    }

    public void ClosePanel()
    {
        MainController.CloseUI("VIP");
    }
}
