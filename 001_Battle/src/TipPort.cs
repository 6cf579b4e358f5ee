/*
 * Routes every tip, dialog and popup request to the matching UI prefab. Most methods pass their
 * data to UIViewSwitcher.LoadToState under the front canvas, which tipCanvasTf finds by tag.
 * Dialogs that must sit above everything use Singleton's parent instead. In the cover scene some
 * dialogs skip UIViewSwitcher and instead load a prefab from Resources once, keeping it in a
 * static instance for reuse. Panels that may already be open, such as TipGoto, TipAwardsDrop,
 * TipUserInfoCity and GetWayTo, have new data pushed into the open instance instead of being
 * loaded again. The file ends with two social data classes that read optional fields from server
 * JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using midetec;
using LitJson;

public class TipPort : IPort
{
    private Transform _tipCanvasTf;

    private Transform tipCanvasTf
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed transform as null. The cached
            // canvas is looked up again when it is missing or inactive, so after a scene change
            // the new front canvas is picked up.
            if (_tipCanvasTf == null || (_tipCanvasTf != null && (_tipCanvasTf.gameObject == null || !_tipCanvasTf.gameObject.activeSelf)))
            {
                var dialogTgfCanvas = GameObject.FindWithTag("CanvasFront");
                // FindWithTag only returns active objects, so this stays null when no active
                // "CanvasFront" exists.
                _tipCanvasTf = dialogTgfCanvas ? dialogTgfCanvas.transform : null;
            }
            return _tipCanvasTf;
        }
    }

    /// <summary>
    /// 上次显示系统提示的时间
    /// </summary>
    private float _timeSys;

    private string _lastContent;

    public TipPort()
    {
    }

    public void ShowTipAll(object _data)
    {
        // Exact type comparison: subclasses of these types take the ViewGetOrUse branch.
        if (_data.GetType() == typeof(Base_equip) || _data.GetType() == typeof(User_equip) || _data.GetType() == typeof(Base_rune) || _data.GetType() == typeof(User_rune))
        {
            DataPort.tip.ViewEquipOrProp(_data);
        }
        else
        {
            DataPort.tip.ViewGetOrUse(_data);
        }
    }

    /// <summary>
    ///   <para>通用道具框</para>
    /// </summary>
    public void ViewData(object data, Action<GameObject> callback = null)
    {
        Type type = data.GetType();
        // Each branch needs an exact type match. Equipment and runes share TipEquip, and gems
        // share TipItem with items. A type not listed here shows nothing and never calls the
        // callback.
        if (type == typeof(User_item) || type == typeof(Base_item) || type == typeof(Base_plan_egg_item))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipItem", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(User_equip) || type == typeof(Base_equip))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipEquip", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(User_rune) || type == typeof(Base_rune))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipEquip", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(User_pet) || type == typeof(Base_pet))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipPet", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(Base_dress))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipDress", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(Base_ride))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipRide", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(Base_gem))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipItem", ViewState.Show, data, show_vfx: true, callback: callback);
        }
        else if (type == typeof(User_equippet) || type == typeof(Base_equippet) || (type == typeof(string) && (data as string).Contains("ep_")))
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipEquipPet", ViewState.Show, data, show_vfx: true, callback: callback);
        }
    }

    /// <summary>
    /// 查预跳转
    /// </summary>
    public void ViewGoto(TipGotoData vo)
    {
        UIView instance = UIViewManager.FindPanel("TipGoto");
        // When TipGoto is not open it is loaded on the main canvas, and nothing happens if
        // UIController does not exist yet.
        if (TipGoto.instance == null)
        {
            if (UIController.instance != null)
            {
                UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "TipGoto", ViewState.Show, vo, show_vfx: true, callback:(o)=>{
                    // Sibling index 0 makes it draw first, behind the other children of the main
                    // canvas.
                    o.transform.SetSiblingIndex(0);
                });
            }
        }
        else
        {
            // Flower999 requests are queued behind the one on screen, while any other type
            // replaces the current content.
            if (vo.tipGotoType == TipGotoType.Flower999)
            {
                TipGoto.instance.EnequeueData(vo);
            }
            else
            {
                TipGoto.instance.Reset(vo);
            }
        }
    }

    public void ViewBuy(TipBuyVo vo)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipBuy", ViewState.Show, vo, show_vfx: true, addUINodeFlag: false);
    }

    public void ViewTipMenu(TipMenuData vo)
    {
        // A caller-supplied parent takes precedence over the front canvas.
        UIViewSwitcher.LoadToState(vo.parent != null ? vo.parent : tipCanvasTf, "TipMenu", ViewState.Show, vo, show_vfx: true, addUINodeFlag: false);
    }

    public void ViewExplain(int eid)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipExplain", ViewState.Show, eid, show_vfx: true, addUINodeFlag: false);
    }

    public void ViewDialog(string content)
    {
        TipDialogVo vo = new TipDialogVo();
        vo.content = content;
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipDialog", ViewState.Show, vo, show_vfx: true, addUINodeFlag: false);
    }

    public void ViewItemUse(TipItemUseVo vo)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipItemUse", ViewState.Show, vo, show_vfx: true, addUINodeFlag: false);
    }

    /// <summary>
    /// 顶部显示
    /// </summary>
    public void ViewDialogTop(string content)
    {
        TipDialogVo vo = new TipDialogVo();
        vo.content = content;
        ViewDialogTop(vo);
    }

    public void ShowCheat()
    {
        TipDialogVo vo = new TipDialogVo();
        vo.content = Language.Get(377);
        // The same action is bound to the background, confirm and cancel, so every way of closing
        // this dialog stops validation and logs out. Destroying the ValidationTimer component also
        // unsubscribes it from failure events.
        System.Action call = () =>
        {
            if (midetec.ValidationTimer.instance)
            {
                UnityEngine.Object.Destroy(midetec.ValidationTimer.instance);
            }
            Options.LogOut();
        };
        vo.OnClickBg = call;
        vo.onEnter = call;
        vo.onCancel = call;
        ViewDialogTop(vo);
    }

    public void ViewExitGame(TipDialogVo vo)
    {
        TipExitGameController.Show(vo);
    }

    public void ViewDialogTop(TipDialogVo vo)
    {
        // In the cover scene, a prefab loaded from Resources is created once and reused through
        // its static instance; elsewhere the dialog goes through UIViewSwitcher under the same
        // top-level parent.
        if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
        {
            if (TipDialogTop_Cover.instance == null)
            {
                GameObject instance = Resources.Load<GameObject>("common/TipDialogTop_Cover");
                instance = UnityEngine.Object.Instantiate(instance) as GameObject;
                TipDialogTop_Cover.instance = instance.GetComponent<TipDialogTop_Cover>();
                instance.transform.SetParent(Singleton.Instance.transform.parent, false);
            }
            TipDialogTop_Cover.instance.OpenUI(vo);
        }
        else
        {
            UIViewSwitcher.LoadToState(Singleton.Instance.transform.parent, "TipDialogTop", ViewState.Show, vo);
        }
    }

    public void ViewRetry(string content, Action cc)
    {
        TipDialogVo vo = new TipDialogVo();
        vo.content = content;
        // The back click cannot close this dialog and cancel is hidden, so confirming and running
        // cc is the only way out.
        vo.isAnswer = true;
        vo.enterBtnName = LanguageCoverData.GetCover(115);
        vo.isClickBackClose = false;
        vo.onEnter = cc;
        vo.isHidCancel = true;
        if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
        {
            if (TipDialogTop_Cover.instance == null)
            {
                GameObject instance = Resources.Load<GameObject>("common/TipDialogTop_Cover");
                instance = UnityEngine.Object.Instantiate(instance) as GameObject;
                TipDialogTop_Cover.instance = instance.GetComponent<TipDialogTop_Cover>();
                instance.transform.SetParent(Singleton.Instance.transform.parent, false);
            }
            TipDialogTop_Cover.instance.OpenUI(vo);
        }
        else
        {
            UIViewSwitcher.LoadToState(Singleton.Instance.transform.parent, "TipDialogTop", ViewState.Show, vo);
        }
    }

    public void ViewAnswer(string content, Action onEnter, Action onCancel = null)
    {
        TipDialogVo vo = new TipDialogVo();
        vo.content = content;
        vo.isAnswer = true;
        vo.onEnter = onEnter;
        vo.onCancel = onCancel;
        if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
        {
            if (TipDialog_Cover.instance == null)
            {
                GameObject instance = Resources.Load<GameObject>("common/TipDialog_Cover");
                instance = UnityEngine.Object.Instantiate(instance) as GameObject;
                TipDialog_Cover.instance = instance.GetComponent<TipDialog_Cover>();
                // Unlike the top dialogs, this one is parented to the front canvas, so it follows
                // whatever tipCanvasTf returns.
                instance.transform.SetParent(tipCanvasTf, false);
            }
            TipDialog_Cover.instance.OpenUI(vo);
        }
        else
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipDialog", ViewState.Show, vo);
        }
    }

    public void ViewAnswerGo(string content, string enterBtnName = "确认", Action onEnter = null, Action onCancel = null)
    {
        // Both null and an empty string fall back to the localized text; the default "确认" is only
        // used when the argument is left out.
        if (enterBtnName == null || enterBtnName == string.Empty)
        {
            enterBtnName = Language.Get(152);
        }
        TipDialogVo vo = new TipDialogVo();
        vo.content = content;
        vo.isAnswer = true;
        vo.onEnter = onEnter;
        vo.onCancel = onCancel;
        vo.enterBtnName = enterBtnName;
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipDialog", ViewState.Show, vo);
    }

    public void ViewSysErr(string content, Action onCancel)
    {
        TipDialogVo vo = new TipDialogVo();
        vo.content = content;
        // A non-question dialog carries only onCancel.
        vo.isAnswer = false;
        vo.onCancel = onCancel;

        if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
        {
            if (TipDialogTop_Cover.instance == null)
            {
                GameObject instance = Resources.Load<GameObject>("common/TipDialogTop_Cover");
                instance = UnityEngine.Object.Instantiate(instance) as GameObject;
                TipDialogTop_Cover.instance = instance.GetComponent<TipDialogTop_Cover>();
                instance.transform.SetParent(Singleton.Instance.transform.parent, false);
            }
            TipDialogTop_Cover.instance.OpenUI(vo);
        }
        else
        {
            UIViewSwitcher.LoadToState(Singleton.Instance.transform.parent, "TipDialogTop", ViewState.Show, vo);
        }
    }

    public void ViewDialog(TipDialogVo vo)
    {
        var parent = tipCanvasTf;
        UIViewSwitcher.LoadToState(parent, "TipDialog", ViewState.Show, vo, addUINodeFlag: false);
    }

    public void ViewDialog(TipDialogVo vo, Action<GameObject> loaded)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipDialog", ViewState.Show, vo, addUINodeFlag: false, callback: loaded);
    }

    /// <summary>
    ///   <para>系统提示</para>
    /// </summary>
    public void ViewSys(string content, bool isWait = false)
    {

        if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
        {
            // In the cover scene the system tip is created once from Resources and then reused;
            // each call resets its text without any throttling.
            if (TipSys.instance == null)
            {
                GameObject _tipSys = Resources.Load<GameObject>("prefab/AssetBundleResources/TipSys");
                _tipSys = UnityEngine.Object.Instantiate(_tipSys) as GameObject;
                TipSys.instance = _tipSys.GetComponent<TipSys>();
                _tipSys.transform.SetParent(tipCanvasTf, false);
            }
            TipSys.instance.Reset(content);
        }
        else
        {
            bool isShow = true;
            // With isWait, identical text within 2 seconds of the last shown tip is dropped: shown
            // at 10.0, it is skipped at 11.5 and shown again at 12.1.
            if (isWait && Time.fixedTime - this._timeSys < 2f && content.Equals(this._lastContent))
            {
                isShow = false;
            }
            if (isShow)
            {
                // The time and text are recorded only when a tip is shown, so skipped calls do not
                // extend the 2-second window.
                this._timeSys = Time.fixedTime;
                this._lastContent = content;
                UIViewSwitcher.LoadToState(tipCanvasTf, "TipSys", ViewState.Show, content, addUINodeFlag: false);
            }
        }
    }

    public void ViewSysError(JsonData jError)
    {
        if (jError.IsArray)
        {
            // For an array, the first element holding either key wins. Within that element
            // spar_tip is checked before gold_tip, and only one tip is ever shown.
            foreach (JsonData item in jError)
            {
                if (item.Keys.Contains("spar_tip"))
                {
                    this.ViewSys(item["spar_tip"].ToString(), false);
                    return;
                }
                if (item.Keys.Contains("gold_tip"))
                {
                    this.ViewSys(item["gold_tip"].ToString(), false);
                    return;
                }
            }
        }
        else if (jError.Keys.Contains("spar_tip"))
        {
            this.ViewSys(jError["spar_tip"].ToString(), false);
        }
        else if (jError.Keys.Contains("gold_tip"))
        {
            this.ViewSys(jError["gold_tip"].ToString(), false);
        }
    }

    public void ViewEquipOrProp(object vo)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipEquip", ViewState.Show, vo, addUINodeFlag: false);
    }

    public void ViewGetOrUse(object vo)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipUseGet", ViewState.Show, vo, addUINodeFlag: false);
    }

    public void ViewAwardList(string award, Action<GameObject> loaded = null)
    {
        // An existing TipManage gets the new award text directly, and TipUp is loaded only when
        // there is none.
        if (TipManage.Instance == null)
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipUp", ViewState.Show, award, addUINodeFlag: false);
        }
        else
        {
            TipManage.Instance.SetData(award);
        }
    }

    public void ViewPowerUp(object vo, Action<GameObject> loaded = null)
    {
        // With a MainController present the tip goes on UIController's front canvas, otherwise on
        // the tagged front canvas.
        if (MainController.instance)
        {
            TipPowerUpV2.ShowTip(UIController.instance.canvasFront.transform);
        }
        else
        {
            TipPowerUpV2.ShowTip(tipCanvasTf);
        }
    }

    public void ViewAwardsDrop(TipAwardsDropVO vo)
    {
        UIView instance = UIViewManager.FindPanel("TipAwardsDrop");
        // Only the first drop loads the panel; later drops replace the data on the panel already
        // open.
        if (instance == null)
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipAwardsDrop", ViewState.Show, vo, true, false, true);
        }
        else
        {
            TipAwardsDrop drop = instance.GetComponent<TipAwardsDrop>();
            drop.Data = vo;
        }
    }

    public void ViewTeamLvUp(int oldlv)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipTeamLvUp", ViewState.Show, oldlv, show_vfx: true, addUINodeFlag: false);
    }

    /// <summary>
    /// 物品获取途径
    /// </summary>
    public void ViewGetWayTo(object award)
    {
        // When GetWayTo is already open, Raids is closed if present, the open panel is moved in
        // its parent's hierarchy, and it receives the new award instead of being loaded again.
        if(GetWayTo.GetWayTo.instance)
        {
            var raids = UIViewManager.FindPanel("Raids");
            if (raids)
            {
                MainController.CloseUIToView("Raids", true, true, false);
            }
            GetWayTo.GetWayTo.instance.transform.SetSiblingIndex(GetWayTo.GetWayTo.instance.transform.parent.GetSiblingIndex());
            GetWayTo.GetWayTo.instance.setData(award);
            return;
        }
        UIViewSwitcher.LoadToState(tipCanvasTf, "GetWayTo", ViewState.Show, award, addUINodeFlag: false);
    }

    //可开功能全览
    public void ViewOpenFunc(List<Base_openFunc> vo)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf,"TipOpenFunc",ViewState.Show,vo,addUINodeFlag:false);
    }
    
    public void ViewBriefShow(TipBriefVO vo)
    {
        TipBrief.Show(tipCanvasTf, vo);
    }
    
    public void ViewBriefHide()
    {
        TipBrief.Hide();
    }

    public void ViewBlock()
    {
        Tip_Block.Show(tipCanvasTf);
    }

    public void ViewUnblock()
    {
        Tip_Block.Hide();
    }
    
    public void ViewNoTouchShow()
    {
        UIViewNoTouch.OnShow(tipCanvasTf);
    }

    public void ViewNoTouchUnLock()
    {
        UIViewNoTouch.OnHide();
    }


    public void ViewMaterial(Action<List<CommonCellData>> onAddMats, int limit, params TipMaterialData[] mats)
    {
        // The panel receives a dictionary with "limit" and "data", where data is a new list copied
        // from the params array; passing no materials gives an empty list.
        Dictionary<string, object> vo = new Dictionary<string, object>
        {
            {"limit", limit},
            {"data", new List<TipMaterialData>(mats)}
        };

        UIViewSwitcher.LoadToState(tipCanvasTf, "TipMaterial", ViewState.Show, vo, true, true, false, o=>{
            var tipMatComp = o.GetComponent<TipMaterial>();
            // The confirm callback is attached only after the prefab has loaded, through the load
            // callback.
            tipMatComp.onConfirmAddMaterial = onAddMats;
        });
    }

    public void ViewUserInfo(TipUserInfoVo vo)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipUserInfo", ViewState.Show, vo, addUINodeFlag: false);
    }
    
    public void ViewUserInfoCity(TipUserInfoCityVo vo)
    {
        UIView instance = UIViewManager.FindPanel("TipUserInfoCity");
        // Same reuse pattern as ViewAwardsDrop: the first call loads the panel, later calls
        // replace its Vo.
        if (instance == null)
        {
            UIViewSwitcher.LoadToState(tipCanvasTf, "TipUserInfoCity", ViewState.Show, vo, addUINodeFlag: false);
        }
        else
        {
            TipUserInfoCity tui = instance.GetComponent<TipUserInfoCity>();
            tui.Vo = vo;
        }
    }

    /// <summary>
    /// 显示奖励提示
    /// </summary>
    public void ViewTipUp(string award)
    {
        UIViewSwitcher.LoadToState(tipCanvasTf, "TipUp", ViewState.Show, award, addUINodeFlag: false);
    }

    public void Destroy()
    {
    }
}



/// <summary>
/// Notice built from server JSON. A missing key leaves its field at 0 or null, and info is not set
/// here.
/// </summary>
public class user_social_action_notice
{
	public int id;
	public int	fid;
	public string fName;
	public int lv;
	public int iconId;
	public int passtime; 	//过期时间
    public SocialBLL.SocialFriendInfo info;
	
	
	public user_social_action_notice(JsonData jsonData)
	{
		if(jsonData.Keys.Contains("id")){
			// int.Parse on the value's text throws when a present value is not numeric.
			id = int.Parse(jsonData["id"].ToString());
		}
		if(jsonData.Keys.Contains("fid")){
			fid = int.Parse(jsonData["fid"].ToString());
		}
		if(jsonData.Keys.Contains("fName")){
			fName = jsonData["fName"].ToString();
		}
		if(jsonData.Keys.Contains("lv")){
			lv = int.Parse(jsonData["lv"].ToString());
		}
		if(jsonData.Keys.Contains("passtime")){
			passtime = int.Parse(jsonData["passtime"].ToString());
		}
		if(jsonData.Keys.Contains("formation")){
			string formation = jsonData["formation"].ToString();
			// The icon id comes from the first entry of formation as split by ToArray(',').
			iconId = int.Parse(formation.ToArray(',')[0]);
		}
		
	}
	
}

/// <summary>
/// Friend request built from server JSON with the same optional-key parsing; sortId and info are
/// left for other code to fill in.
/// </summary>
public class user_social_fid_applyfor
{
	public int id {get;set;}
	public int apply_id{get;set;}
	public int obj_id{get;set;}
	public int passtime {get;set;}

	public int sortId;

    public SocialBLL.SocialFriendInfo info;
	
	public user_social_fid_applyfor(JsonData jsonData)
	{
		if(jsonData.Keys.Contains("id")){
			id = int.Parse(jsonData["id"].ToString());
		}
		if(jsonData.Keys.Contains("obj_id")){
			obj_id = int.Parse(jsonData["obj_id"].ToString());
		}
		if(jsonData.Keys.Contains("apply_id")){
			apply_id = int.Parse(jsonData["apply_id"].ToString());
		}
		if(jsonData.Keys.Contains("passtime")){
			passtime = int.Parse(jsonData["passtime"].ToString());
		}
	}
	
}
