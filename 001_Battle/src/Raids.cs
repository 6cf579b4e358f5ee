/*
 * Runs the sweep panel for one copy: the player picks how many sweeps to run, and the code checks
 * action points, remaining raids and challenge counts. Any shortfall it can cover is listed with
 * its cost in RaidsTip, then the request goes to "Raids.StartRaids" over SocketController. The
 * returned awards are shown one row at a time by a coroutine. OnBeforeEnter sets ucopy and must
 * come before Init, Reset and RefushTime, which all read ucopy or vip. A one-second repeating
 * RefushTime keeps the raid-recovery countdown and switches between countdown text and the VIP
 * button. isRaids blocks new requests while rows are still being shown.
 */
using DB;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Raids : RaidsBase
{
	[SerializeField]
	private Text m_CopyTitleText;

	[SerializeField]
	private TextMeshProUGUI m_ChallengeNumText;

	[SerializeField]
	private Text m_ModifiedRaidNum;

	[SerializeField]
	private Button[] m_ButtonList;

	[SerializeField]
	private RaidsSliderShina m_ShinaSlider;

	[SerializeField]
	private TextMeshProUGUI m_SurplusRaidsText;

	[SerializeField]
	private Text m_CountDownText;

	[SerializeField]
	private TextMeshProUGUI m_MaxRaidsText5;

	[SerializeField]
	private Text m_NeedActionText5;

	[SerializeField]
	private Text m_NeedActionText1;

	[SerializeField]
	private Transform m_RaidsInfoParent;

	[SerializeField]
	private Transform m_RaidsInfoPrefab;

	[SerializeField]
	private Scrollbar m_InfoScrollBar;

	[SerializeField]
	private Image m_MapImage;

	[SerializeField]
	private Text txt_ready;

	[SerializeField]
	private GameObject btnVip;

	[SerializeField]
	private HeroExpProg expProg;

	[SerializeField]
	private GameObject btnAdd;

	[SerializeField]
	private GameObject tipObj;

	[SerializeField]
	private Text txt_tip;

	/// <summary>
	/// Copy data from ucopy.baseData, set in Init; gives the copy id, name, action cost per sweep
	/// and base challenge count.
	/// </summary>
	private Base_copy baseCopy;

	/// <summary>
	/// Sweep count chosen with the less/add buttons; InitModifiedUI resets it to 1 on entry and
	/// after every reply.
	/// </summary>
	private int modifiedNum;

	private Base_vip vip;

	/// <summary>
	/// Count sent by BtnRaids5, set by UpdateChallengeText and never above 5.
	/// </summary>
	private int maxRaids;

	/// <summary>
	/// Set in StartRaidsCallBack and cleared once UpdateRaidInfo has shown the last row;
	/// RequestRaids refuses while it is true.
	/// </summary>
	private bool isRaids;

	/// <summary>
	/// Server time of the last click that passed the throttle in RequestRaids.
	/// </summary>
	private int toJavaTime;

	/// <summary>
	/// One award string per sweep from the last reply, read in order by UpdateRaidInfo.
	/// </summary>
	private List<string> awards = new List<string>();

	/// <summary>
	/// Kept parallel to listmoney: index n holds a purchase line and listmoney[n] holds its cost,
	/// both passed to RaidsTip.
	/// </summary>
	private List<string> listinfo = new List<string>();

	private List<int> listmoney = new List<int>();

	private void Awake()
	{
		tipObj.gameObject.SetActive(value: false);
		m_CountDownText.gameObject.SetActive(value: false);
		btnVip.gameObject.SetActive(value: false);
		DataPort.pet.onValueChanged += expUpdata;
	}

	private void Start()
	{
		WeakTip.onClickBtnNext(base.gameObject, "RaidsStart");
		InitEvents();
		DataPort.raids.onValueChange += UpdateRaidNumShow;
		expUpdata(null);
	}

	private void expUpdata(User_pet obj)
	{
		expProg.Data = DataPort.pet.GetRoleMain();
	}

	public void OnBeforeEnter()
	{
		tipObj.gameObject.SetActive(value: false);
		// Reads the copy stored under "Raids" without clearing it; if nothing is stored, the panel
		// keeps its old state.
		User_copy user_copy = UIViewPipeline.Get("Raids", bClear: false) as User_copy;
		if (user_copy != null)
		{
			ucopy = user_copy;
			Init();
			Reset();
			RefushTime();
		}
	}

	protected void Init()
	{
		baseCopy = ucopy.baseData;
		if (m_CopyTitleText != null)
		{
			m_CopyTitleText.text = baseCopy.name;
		}
		vip = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", " lv =" + DataPort.vip.VipLv());
		InitModifiedUI();
		setChapterGB();
		// Carries the countdown over the time the panel was closed, using raidsNowTime stored by
		// ToBack: closed at 100 s and reopened at 130 s gives 30, so a recoveryET of 90 becomes
		// 60. A negative gap is ignored.
		int num = (int)Time.realtimeSinceStartup - (int)DataPort.raids.raidsNowTime;
		if (num >= 0)
		{
			DataPort.raids.userRaids.recoveryET -= num;
		}
		// Cancelling first keeps repeated entries from stacking several once-per-second ticks.
		CancelInvoke("RefushTime");
		InvokeRepeating("RefushTime", 0f, 1f);
		txt_ready.text = Language.Get(43045);
		int needAction = baseCopy.needAction;
		m_NeedActionText1.text = "x" + needAction;
	}

	public override void InitVersion()
	{
		base.InitVersion();
		OnBeforeEnter();
	}

	private void setChapterGB()
	{
	}

	private void OnDestroy()
	{
		RaidsBase.awardNeed = string.Empty;
		WeakTip.onClickBtnNext(null, "CloseRaids");
		CancelInvoke();
		DataPort.raids.onValueChange -= UpdateRaidNumShow;
		DataPort.pet.onValueChanged -= expUpdata;
	}

	protected void Reset()
	{
		m_ShinaSlider.Show(modifiedNum, vip.raidsMaxNum);
	}

	private void UpdateRaidNumShow(User_Raids obj)
	{
		if (base.gameObject.activeSelf)
		{
			m_ShinaSlider.Show(modifiedNum, vip.raidsMaxNum);
		}
	}

	private void RefushTime()
	{
		if (DataPort.raids.userRaids == null)
		{
			return;
		}
		// Three states: while recovery time remains, the countdown is shown; once it reaches zero,
		// the countdown is hidden and the VIP button shown. Here the countdown is kept by
		// subtracting one per tick, not by reading a clock.
		if (DataPort.raids.userRaids.recoveryET > 0)
		{
			if (!m_CountDownText.gameObject.activeSelf)
			{
				m_CountDownText.gameObject.SetActive(value: true);
			}
			if (btnVip.gameObject.activeSelf)
			{
				btnVip.gameObject.SetActive(value: false);
			}
			DataPort.raids.userRaids.recoveryET--;
			m_CountDownText.text = Language.Get(348, new string[] { Func.dateFormat("xx:xx", DataPort.raids.userRaids.recoveryET) });
		}
		else if (vip != null && DataPort.raids.userRaids.raidsNum >= vip.raidsMaxNum)
		{
			if (m_CountDownText.gameObject.activeSelf)
			{
				m_CountDownText.gameObject.SetActive(value: false);
			}
			if (!btnVip.gameObject.activeSelf)
			{
				btnVip.gameObject.SetActive(value: true);
			}
		}
		else
		{
			if (m_CountDownText.gameObject.activeSelf)
			{
				m_CountDownText.text = Language.Get(43047);
				m_CountDownText.gameObject.SetActive(value: false);
			}
			if (!btnVip.gameObject.activeSelf)
			{
				btnVip.gameObject.SetActive(value: true);
			}
		}
		// The add-challenge button is shown only while the copy has fewer challenges than its base
		// count.
		btnAdd.gameObject.SetActive(ucopy.num < ucopy.baseData.num);
		// Runs every tick while raids are below the VIP maximum.
		if (DataPort.raids.userRaids.raidsNum < vip.raidsMaxNum)
		{
			DataPort.raids.RecoveryFinish();
		}
	}

	private void Update()
	{
	}

	private void InitModifiedUI()
	{
		// The count restarts at 1, so Less is disabled and Add enabled.
		SetButtonState("LessButton", state: false);
		SetButtonState("AddButton", state: true);
		modifiedNum = 1;
		SetButtonState("LessButton", state: false);
		UpdateModifiedText(modifiedNum);
		UpdateActionText(modifiedNum);
		UpdateChallengeText(ucopy.num);
		m_ShinaSlider.Show(modifiedNum, vip.raidsMaxNum);
	}

	private void InitEvents()
	{
		for (int i = 0; i < m_ButtonList.Length; i++)
		{
			// A fresh local on each loop pass gives every listener its own button; without it, all
			// listeners would share one variable.
			Button btn = m_ButtonList[i];
			btn.onClick.AddListener(delegate
			{
				ClickButtons(btn.name);
			});
		}
	}

	private IEnumerator UpdateRaidInfo()
	{
		int i = 0;
		while (i < awards.Count)
		{
			// The finish message and the need tip are set on the last entry, before its row is
			// created.
			if (i >= awards.Count - 1)
			{
				txt_ready.text = "<color=#00ff00>" + Language.Get(43048) + "</color>";
				DataPort.tip.ViewSys(Language.Get(43048));
				tipObj.gameObject.SetActive(rundTip());
			}
			yield return new WaitForSeconds(0.1f);
			// Each row takes 0.4 s: 0.1 s before it is created and 0.3 s before the list scrolls.
			// Three awards therefore take about 1.2 s.
			Transform tran = UnityEngine.Object.Instantiate(m_RaidsInfoPrefab);
			tran.SetParent(m_RaidsInfoParent);
			tran.localScale = Vector3.one;
			tran.localPosition = Vector3.zero;
			tran.gameObject.SetActive(value: true);
			RaidsInfoCell cell = tran.GetComponent<RaidsInfoCell>();
			cell.Show(i + 1, awards[i]);
			yield return new WaitForSeconds(0.3f);
			m_InfoScrollBar.value = 0f;
			if (i >= awards.Count - 1)
			{
				isRaids = false;
			}
			int num = i + 1;
			i = num;
		}
		// Also covers an empty award list, where the loop body never runs.
		isRaids = false;
		m_InfoScrollBar.value = 0f;
	}

	private bool rundTip()
	{
		tipObj.gameObject.SetActive(value: false);
		// awardNeed has the form "type_id:count". For example, "i_101:5" gives type i, id 101 and
		// need 5, shown as the item's name with "have/5". Any other shape returns false.
		if (RaidsBase.awardNeed == null || RaidsBase.awardNeed.Equals(string.Empty))
		{
			return false;
		}
		string[] needParts = RaidsBase.awardNeed.ToArray(':');
		if (needParts.Length == 1)
		{
			return false;
		}
		string[] typeAndId = needParts[0].ToArray('_');
		if (typeAndId.Length == 1)
		{
			return false;
		}
		int id = int.Parse(typeAndId[1]);
		int needCount = int.Parse(needParts[1]);
		if (typeAndId[0].Equals("f"))
		{
			User_rune user_rune = DataPort.rune.getUserRune(id);
			if (user_rune != null)
			{
				txt_tip.text = user_rune.BaseRune.name + " " + user_rune.num + "/" + needCount;
			}
			else
			{
				Base_rune base_rune = DataPort.rune.SelectFirstBase(id);
				if (base_rune != null)
				{
					txt_tip.text = base_rune.name + " 0/" + needCount;
				}
			}
			// Returns true for f and i even when no name is found, and the previous tip text
			// stays.
			return true;
		}
		if (typeAndId[0].Equals("i"))
		{
			User_item user_bag = DataPort.item.GetUserBag(id);
			if (user_bag != null)
			{
				txt_tip.text = user_bag.BaseItem.name + " " + user_bag.num + "/" + needCount;
			}
			else
			{
				Base_item base_item = DataPort.item.ListBaseItem.Find((Base_item p) => p.id == id);
				if (base_item != null)
				{
					txt_tip.text = base_item.name + " 0/" + needCount;
				}
			}
			return true;
		}
		return false;
	}

	private void ClickButtons(string btnName)
	{
		// Switches on the clicked button's GameObject name, as captured in InitEvents.
		switch (btnName)
		{
		case "!LessButton":
			ClickLessButton();
			break;
		case "!AddButton":
			ClickAddButton();
			break;
		case "VipButton":
			Debug.Log("VipButton");
			MainController.OpenUI("VIP");
			break;
		case "ReturnButton":
			Debug.Log("ReturnButton");
			break;
		case "BtnRaids1":
			Debug.Log("BtnRaids1");
			RequestRaids(1);
			break;
		case "BtnRaids5":
			Debug.Log("BtnRaids5");
			RequestRaids(maxRaids);
			break;
		}
	}

	private void addInfo(string _info, int _money)
	{
		listinfo.Add(_info);
		listmoney.Add(_money);
	}

	private void RequestRaids(int _num)
	{
		// The throttle stamp updates before the other checks, so a refused click still starts a
		// new one-unit wait.
		if (Singleton.Instance.curServerTime - toJavaTime < 1)
		{
			return;
		}
		toJavaTime = Singleton.Instance.curServerTime;
		listinfo.Clear();
		listmoney.Clear();
		if (isRaids)
		{
			DataPort.tip.ViewSys(Language.Get(43049));
			return;
		}
		// Needs count × cost per sweep: 5 sweeps at 6 each need 30, so 20 action triggers a
		// purchase line. With no purchase left, the request stops.
		if (DataPort.user.data.action < _num * baseCopy.needAction)
		{
			Base_cost_get base_cost_get = isCandBuyAction();
			if (base_cost_get == null)
			{
				DataPort.tip.ViewSys(Language.Get(43050));
				return;
			}
			addInfo(Language.Get(176) + base_cost_get.get, base_cost_get.cost);
		}
		if (DataPort.raids.userRaids.raidsNum < _num)
		{
			// A shortfall of raids adds a fixed line costing 20.
			addInfo(Language.Get(43051) + "X10", 20);
		}
		if (ucopy.num < _num)
		{
			Base_vip base_vip = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv());
			// Resets left = the VIP level's resetEliteT minus resets used; with none left, the
			// request stops. The cost comes from the type=4 row for the next reset number, or 20
			// if no row exists.
			int num = base_vip.resetEliteT - ucopy.resetNum;
			if (num <= 0)
			{
				DataPort.tip.ViewSys(Language.Get(43052));
				return;
			}
			Base_cost_get base_cost_get2 = DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=4 and num=" + (ucopy.resetNum + 1));
			if (base_cost_get2 != null)
			{
				addInfo(Language.Get(43053), base_cost_get2.cost);
			}
			else
			{
				addInfo(Language.Get(43053), 20);
			}
		}
		// With any purchase lines, sending waits for the RaidsTip callback; otherwise it goes
		// straight away.
		if (listinfo.Count > 0)
		{
			RaidsTip.Show(base.gameObject, new RaidsTipVO(listinfo, listmoney, delegate
			{
				txt_ready.text = "<color=#ff0000>" + Language.Get(43054) + "</color>";
				toJava(_num);
			}));
		}
		else
		{
			txt_ready.text = "<color=#ff0000>" + Language.Get(43054) + "</color>";
			toJava(_num);
		}
	}

	private void toJava(int _num)
	{
		// Only active rows are destroyed; inactive children stay under the parent.
		for (int i = 0; i < m_RaidsInfoParent.childCount; i++)
		{
			Transform child = m_RaidsInfoParent.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		awards.Clear();
		JsonData jsonData = new JsonData();
		jsonData["modifiedNum"] = _num;
		jsonData["cid"] = baseCopy.id;
		// The reply is handled by StartRaidsCallBack.
		SocketController.api("Raids.StartRaids", jsonData, StartRaidsCallBack);
	}

	private Base_cost_get isCandBuyAction()
	{
		int vip = DataPort.user.data.vip;
		// Purchases left = buyPhyT for the user's VIP level minus purchases made. For example, 6 −
		// 4 = 2 returns the type=1 row for the 5th purchase, while 0 returns null.
		int num = GetTotalAddAction(vip) - DataPort.user.data.numAddAction;
		if (num > 0)
		{
			return DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1));
		}
		return null;
	}

	private int GetTotalAddAction(int vip)
	{
		return DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv=" + vip).buyPhyT;
	}

	private void StartRaidsCallBack(JsonData obj)
	{
		// Replies without an array under raidsAwards add nothing, but the coroutine still starts
		// and clears isRaids.
		if (obj.Keys.Contains("raidsAwards") && obj["raidsAwards"].IsArray)
		{
			for (int i = 0; i < obj["raidsAwards"].Count; i++)
			{
				awards.Add(obj["raidsAwards"][i].ToString());
			}
		}
		isRaids = true;
		StartCoroutine(UpdateRaidInfo());
		InitModifiedUI();
		Tip_TeamLvUp.CheckOldLvUp();
	}

	private void ClickLessButton()
	{
		if (modifiedNum > 1)
		{
			modifiedNum--;
			UpdateModifiedText(modifiedNum);
			UpdateActionText(modifiedNum);
			m_ShinaSlider.UpdateSlider(modifiedNum, vip.raidsMaxNum);
		}
		if (modifiedNum <= 1)
		{
			SetButtonState("LessButton", state: false);
		}
	}

	private void ClickAddButton()
	{
		// Adds one first, then undoes it at the first check that fails, in order: no challenges
		// opens AddChallenge; too few challenges shows a tip; too few raids opens AddRaids; too
		// little action opens TipBuyAction. For example, with a cost of 6 and 20 action, going
		// from 3 to 4 needs 24, so the count stays at 3.
		modifiedNum++;
		if (DataPort.copy.GetSection(baseCopy.id).num <= 0)
		{
			new AddChallenge(baseCopy.id, 0, ucopy, this);
			modifiedNum--;
		}
		else if (DataPort.copy.GetSection(baseCopy.id).num < modifiedNum)
		{
			DataPort.tip.ViewSys(Language.Get(43055));
			modifiedNum--;
		}
		else if (DataPort.raids.userRaids.raidsNum <= 0 || DataPort.raids.userRaids.raidsNum < modifiedNum)
		{
			new AddRaids();
			modifiedNum--;
		}
		else if (DataPort.user.data.action <= 0 || DataPort.user.data.action < modifiedNum * baseCopy.needAction)
		{
			modifiedNum--;
			DataPort.tip.ViewSys(Language.Get(24006));
			MainController.OpenUI("TipBuyAction", null, null, false, false, null);
		}
		else
		{
			UpdateModifiedText(modifiedNum);
			UpdateActionText(modifiedNum);
			m_ShinaSlider.UpdateSlider(modifiedNum, vip.raidsMaxNum);
			if (modifiedNum > 1)
			{
				SetButtonState("LessButton", state: true);
			}
		}
	}

	public override void UpdateChallengeText(int num)
	{
		m_ChallengeNumText.text = num.ToString();
		if (ucopy.num >= 5)
		{
			maxRaids = 5;
		}
		else if (ucopy.num > 0)
		{
			maxRaids = ucopy.num;
		}
		else
		{
			// ucopy.num of 3 gives 3, and 8 gives 5. At 0, it uses the base count if it is between
			// 1 and 5, otherwise 5.
			maxRaids = ((baseCopy.num <= 5 && baseCopy.num > 0) ? baseCopy.num : 5);
		}
		m_MaxRaidsText5.text = Language.Get(43056, new string[] { maxRaids.ToString() });
		m_NeedActionText5.text = "x" + baseCopy.needAction * maxRaids;
	}

	private void UpdateModifiedText(int num)
	{
		m_ModifiedRaidNum.text = num.ToString();
	}

	private void UpdateActionText(int num)
	{
		int num2 = baseCopy.needAction * num;
	}

	private int GetButtonInBtnListByName(string btnName)
	{
		// If no button has the name, index 0 is returned, so the first button is changed.
		int result = 0;
		for (int i = 0; i < m_ButtonList.Length; i++)
		{
			if (m_ButtonList[i].name == btnName)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	private void SetButtonState(string btnName, bool state)
	{
		m_ButtonList[GetButtonInBtnListByName(btnName)].GetComponent<Button>().interactable = state;
	}

	private void SetAllButtonDisable(bool state)
	{
		for (int i = 0; i < m_ButtonList.Length; i++)
		{
			// Only buttons named ReturnButton or StartRaidsButton are affected.
			if (m_ButtonList[i].name == "ReturnButton" || m_ButtonList[i].name == "StartRaidsButton")
			{
				ShowButton(m_ButtonList[i], state);
			}
		}
	}

	private void ShowButton(Button target, bool isAct)
	{
		if (isAct)
		{
			target.GetComponent<Button>().interactable = true;
		}
		else
		{
			target.GetComponent<Button>().interactable = false;
		}
	}

	public void ClickAddChallenge()
	{
		new AddChallenge(baseCopy.id, 0, ucopy, this);
	}

	public void ToBack()
	{
		if ((bool)Panel_ReadyFight.single)
		{
			Panel_ReadyFight.single.setHeroVisible(true);
		}
		// Saves the countdown and the current time so Init can subtract the closed interval next
		// time.
		DataPort.raids.raidsRefushTime = DataPort.raids.userRaids.recoveryET;
		DataPort.raids.raidsNowTime = Time.realtimeSinceStartup;
		MainController.CloseUI("Raids");
	}
}
