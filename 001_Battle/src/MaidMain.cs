/*
 * Main view of the character system. Awake registers the gift currency in the top bar, requests
 * Maid.RefreshAll, sets the static instance and may start a once-per-second poll of the outing red
 * dot. An optional MaidOpenVO read from the view pipeline makes Start open the outing panel. The
 * view switches between the character and outing panels and sends goodwill requests, noting
 * whether the best character changed so that OnDestroy refreshes all pets once. OnDestroy also
 * undoes the Awake setup.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Open request passed through the view pipeline; TYPE_OUT makes Start open the outing panel, and
/// the whole object is handed on to the outing panel.
/// </summary>
public class MaidOpenVO
{
	public const int TYPE_OUT = 1;
	public int openType;
	public bool isResh = true;
	public MaidOpenVO(int _openType, bool _isResh)
	{
		this.openType = _openType;
		this.isResh = _isResh;
	}
}

// 女孩系统主界面
public class MaidMain : UIViewController 
{
	[SerializeField]
	private PanelMaid maid;
	[SerializeField]
	private PanelMaidOut maidOut;
	[SerializeField]
	private GameObject obj_maidOutTip;//出游新消息
	
	public System.Action< User_maid > EventSelectMaidUI;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no instance is alive.
	/// </summary>
	public static MaidMain instance;
	
	private MaidOpenVO openVo;
	// 是否更新主界面petSelect scrollView，主要是解决在女孩系统中更新petSelect数据，由于此界面没打开无法更新
	// 所以在此界面关闭时verifyFunc.checkIsOpenMaid()方法如果是true则更新界面，但是verifyFunc.checkIsOpenMaid()需要多遍历一次maid
	// 数据，麻烦，所以增加一个bool来判断哪些方法修改了buff
	private bool isUpdatePetFight;

	protected override void Awake()
	{
		MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_GIFT, true);
		SocketController.api("Maid.RefreshAll", new LitJson.JsonData(), null, true);
		base.Awake();
		instance = this;
		
		InitTip();
	}


	/// <summary>
	/// 初始化红点通知
	/// </summary>
	private void InitTip()
	{
		VersionEnum.MaidOpenType MaidOpenType = VersionInit.Instance.versionVo.maidOpenType;
		// Only RandomOpenTiming starts the poll, which calls MaidOutTip by name at once and then
		// every second until CancelInvoke in OnDestroy.
		if (MaidOpenType != VersionEnum.MaidOpenType.RandomOpenTiming)
		{
			return;
		}
		//如果开启这个枚举执行随机出现红点通知
		InvokeRepeating("MaidOutTip",0,1);
	}


	/// <summary>
	/// 女仆出游红点通知
	/// </summary>
	private void MaidOutTip()
	{
		
		bool isTimeCanOut =  DataPort.maid.IsTimeCanOut();
		if (isTimeCanOut)
		{
			// activeSelf checks keep SetActive from being called when the dot already has the
			// right state.
			if (!obj_maidOutTip.activeSelf)
			{
				obj_maidOutTip.SetActive(true);
			}
		}
		else
		{
			if (obj_maidOutTip.activeSelf)
			{
				obj_maidOutTip.SetActive(false);
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// openVo is cleared on every path, so one open request is handled at most once.
		if (openVo != null) {
			if (openVo.openType == MaidOpenVO.TYPE_OUT) {
				if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游)) {
					openVo = null;
					DataPort.tip.ViewSys(Language.Get(31011));
					return;
				}
				OnClickMaidOut(openVo);
			}
			openVo = null;
		}
	}

	public bool maidOutActiv()
	{
		return maidOut.gameObject.activeSelf;
	}
	
	// 当打开界面之前调用Start之后
	protected override void OnBeforeShow ()
	{
		object obj = UIViewPipeline.Get("MaidLive2D", false);
		if (obj == null) {
			return;
		}
		openVo = obj as MaidOpenVO;
	}
	
	protected override void OnAfterShow ()
	{
		base.OnAfterShow ();
		UpdateRedMessage();
	}

	// 调用的方法基本都涉及角色系统，但是层级太多，必须检查把所有与角色系统有关的地方全部调用一次
	private void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("menu/ride/rise");
		DataPort.redMessage.UpdateMessageByName("role/ride");
		DataPort.redMessage.UpdateMessageByName("maid/forGift");
		DataPort.redMessage.UpdateMessageByName("maid/freeHighGift");
		DataPort.redMessage.UpdateMessageByName("maid/freeSuperGift");
		DataPort.redMessage.UpdateMessageByName("maid/out/onekey");
		DataPort.redMessage.UpdateMessageByName("maid/out");
		DataPort.redMessage.UpdateMessageByName("maid/new");
		DataPort.redMessage.UpdateMessageByName("menu/maid");
		DataPort.redMessage.UpdateMessageByName("role/maid");
		DataPort.redMessage.UpdateMessageByName("role");
	}

	public void OnClickClose()
	{
		MainController.CloseUI("MaidLive2D");
	}
	
	public void OnClickMaidOut()
	{
		if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游)) {
			DataPort.tip.ViewSys(Language.Get(31011));
			return;
		}
		System.Collections.Generic.List<User_maid> list = DataPort.maid.GetDataAll();
		
		// Example: a list holding one character at level 0 is refused with a tip, as is an empty
		// list.
		if (list.Count == 0 || (list.Count == 1 && list[0].lv < 1)) {
			DataPort.tip.ViewSys(Language.Get(31012));
			return;
		}
		maid.gameObject.SetActive(false);
		maidOut.gameObject.SetActive(true);
		// A plain click passes null; the overload below passes the open request on instead.
		maidOut.SetData(null);
	}
	
	// 播放完新手动画时打开出游界面调用执行，然后订阅指定好的建筑的OnClick事件
	public void OnClickMaidOut(MaidOpenVO ovo)
	{
		if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游)) {
			openVo = null;
			DataPort.tip.ViewSys(Language.Get(31011));
			return;
		}
		System.Collections.Generic.List<User_maid> list = DataPort.maid.GetDataAll();
		
		if (list.Count == 0 || (list.Count == 1 && list[0].lv < 1)) {
			DataPort.tip.ViewSys(Language.Get(31012));
			return;
		}
		maid.gameObject.SetActive(false);
		maidOut.gameObject.SetActive(true);
		maidOut.SetData(ovo);
	}
	
	public void OnClickMaid()
	{
		// Resets the view scale to 1 before the character panel is shown again.
		this.transform.localScale = new Vector3(1, 1, 1);
		maid.gameObject.SetActive(true);
		maidOut.gameObject.SetActive(false);
		if (Proxy_BZHW.modelSingel != null) {
			Proxy_BZHW.modelSingel.playOut();
		}
	}
	
	// 解锁某一等级好感效果
	public void onClickUnLockTrain(int mid, int type, System.Action<JsonData> _cb = null)
	{
		// The best character's mid and lv are captured before the request so the callback can
		// compare them with the state afterward.
		User_maid bestLvBeforeVo = DataPort.maid.GetBestNew();
		int mid_before = bestLvBeforeVo.mid;
		int lv_before = bestLvBeforeVo.lv;
		
		
		JsonData jd = new JsonData();
		jd["mid"] = mid;
		jd["type"] = type;
		SocketController.api("Maid.AddGoodWill", jd, delegate(JsonData obj) {
			
			// The caller's callback runs before the comparison.
			if(_cb != null)
			{
				_cb(obj);
			}
			User_maid bestLvAfterVo = DataPort.maid.GetBestNew();
			// Example: best level 4 becoming 5 sets the flag, and OnDestroy then calls
			// UpdateAllUserPet once for all such changes.
			if (mid_before != bestLvAfterVo.mid || lv_before != bestLvAfterVo.lv)
			{
				if (!isUpdatePetFight)
				{
					isUpdatePetFight = true;
				}
			}
			
		}, true);
	}
	
	
	private void cb(JsonData obj)
	{
		// Exp effects are shown only while the panel instance exists.
		if (PanelMaid.instance) {
			PanelMaid.instance.showExpEff(obj);
		}
	}


	void OnDestroy()
	{
		MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_GIFT, false);
		if (isUpdatePetFight)
		{
			DataPort.pet.UpdateAllUserPet ();
		}
		EventSelectMaidUI = null;
		CancelInvoke ();
		instance = null;
	}
}
