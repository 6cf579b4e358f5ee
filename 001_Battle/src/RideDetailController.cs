/*
 * Drives the detail panel for one ride record. Each UpdateUI call reads the player's ride state
 * from DataPort and picks one of two layouts: an owned layout with level, costs and upgrade or
 * advance controls, or a not-owned layout with price, how to obtain it and a level-1 preview with
 * the skill icon. Property bars compare current or next-level stats against the same ride at
 * lvMax. The upgrade handler reads the coin and food costs cached by the last UpdateUI and the
 * stone text it wrote, so UpdateUI must run before those buttons are used.
 */
using GM;
using DB;
using LitJson;
using M;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 169

/// <summary>
/// 坐骑详细界面列表
/// </summary>
public class RideDetailController : UIDataController<Base_ride>
{
	[SerializeField] private GameObject hasRide = null;

	[SerializeField] private GameObject hasNoRide = null;

	/// <summary>
	/// 详细界面技能说明
	/// </summary>
	[SerializeField] private Text txtSkillInfo = null;

	/// <summary>
	/// 详细界面获取途径
	/// </summary>
	[SerializeField] private GameObject[] conObtainChannel = null;

	/// <summary>
	/// 属性槽
	/// </summary>
	[SerializeField] private Slider[] slidProperty = null;

	/// <summary>
	/// 属性数值
	/// </summary>
	[SerializeField] private Text[] txtProperty = null;

	/// <summary>
	/// 钻石单价
	/// </summary>
	[SerializeField] private Text txtSpar = null;

	/// <summary>
	/// 商店面板
	/// </summary>
	[SerializeField] private GameObject conShop = null;

	/// <summary>
	/// 属性说明
	/// </summary>
	[SerializeField] private TextMeshProUGUI txtTitleInfo = null;

	/// <summary>
	/// 进阶/升级消耗文字  金币
	/// </summary>
	[SerializeField] private Text txtCoin = null;

	/// <summary>
	/// 进阶/升级消耗文字  粮草
	/// </summary>
	[SerializeField] private Text txtProvisions = null;

	/// <summary>
	/// 进阶/升级消耗文字  坐骑材料
	/// </summary>
	[SerializeField] private Text txtStone = null;

	[SerializeField] private Text txtStoneInfo = null;

	[SerializeField] private Button button_Upgrade = null;

	[SerializeField] private Button Button_Rise = null;

	/// <summary>
	/// 进阶/升级消耗道具源 
	/// </summary>
	[SerializeField] private Image imgExpend = null;

	/// <summary>
	/// 进阶/升级消耗道具源 
	/// </summary>
	[SerializeField] private Sprite[] spExpendType = null;

	/// <summary>
	/// 升级/进阶按钮
	/// </summary>
	[SerializeField] private Button btnUpgrade = null;

	/// <summary>
	/// 提示文本
	/// </summary>
	[SerializeField] private Text txtReminder = null;

	// 坐骑
	[SerializeField] private RideController rideController = null;

	[SerializeField] private TextMeshProUGUI txtBtnUpgrade;

	[SerializeField] private TextMeshProUGUI txtBtnEquip;

	[SerializeField] private HeroSkillIcon skillIcon = null;

	[SerializeField] private RideInfo rideInfo = null;


	[SerializeField] private Button btnFantasy = null;

	[SerializeField] private GameObject[] preEffRide = null;

	private Base_ride curBaseRide;

	/// <summary>
	/// Slider anchor positions for the not-owned layout, one {x, y} row per bar, forming a
	/// two-by-two grid (x -128 or 183, y -327 or -412).
	/// </summary>
	private int[,] hasNoRidePosition = new int[4, 2] { { -128, -327 }, { -128, -412 }, { 183, -327 }, { 183, -412 } };

	/// <summary>
	/// The owned layout stacks the four bars in one column at x 197, 60 units apart, from y -116
	/// down to -296.
	/// </summary>
	private int[,] hasRidePosition = new int[4, 2] { { 197, -116 }, { 197, -176 }, { 197, -236 }, { 197, -296 } };

	/// <summary>
	/// Fantasy button anchor: SelectUI uses row 0 for the owned layout and row 1 for the not-owned
	/// layout.
	/// </summary>
	private int[,] fansButtonPosition = new int[2, 2] { { 0, 0 }, { 390, 379 } };

	[SerializeField] private RideFantastyController rideFantastyController = null;

	// model
	[SerializeField] private RideModel modelRide = null;

	[SerializeField] private TextMeshProUGUI txtLv;

	[SerializeField] private GameObject modelContainer;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; RideFantastyController null-checks it before calling
	/// SetModelRide.
	/// </summary>
	public static RideDetailController Instance;

	[SerializeField] private GameObject panel_cost;

	[SerializeField] private RectTransform transformBg;

	[SerializeField] private GameObject full;

	[SerializeField] private CheckItemGroup checkItemGroup = null;

	/// <summary>
	/// Cached by UpdateUI for the next level, so OnClickBtnUpgrade checks the player's gold against
	/// the cost the panel shows.
	/// </summary>
	private int costGold;

	/// <summary>
	/// Food counterpart of costGold, filled and read the same way.
	/// </summary>
	private int costFood;

	private int costEvo;

	private bool stoneEnough;

	private void Awake()
	{
		Instance = this;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		User_skill skill = null;
		User_ride userRide = DataPort.ride.GetUserRideId(data.id);
		// A user ride record with level 0 counts as not owned, so it takes the same preview branch
		// as a missing record.
		User_ride uRide = userRide != null ? (userRide.lv > 0 ? userRide : null) : null;
		// 是否拥有改坐骑
		if (uRide != null)
		{
			// 已有坐骑
			SelectUI(0);
			// The model is reassigned only when it shows a different ride, so refreshing the same
			// ride leaves the model as it is.
			if (modelRide.Data != null)
			{
				if (modelRide.Data.id != Data.id)
				{
					modelRide.Data = uRide.BaseRide;
				}
			}
			else
			{
				modelRide.Data = uRide.BaseRide;
			}

			txtReminder.text = string.Empty;
			// 属性显示
			Property prop = uRide.Property;
			UpdateUITextProperty(prop);

			rideInfo.Data = uRide.BaseRide;
			// This copy, set to lvMax, gives the denominator for every bar, so each bar shows
			// progress toward the ride's top level.
			User_ride uRideMax = uRide.Copy();
			uRideMax.lv = data.lvMax;
			Property propMax = uRideMax.Property;

			txtLv.text = Language.Get(28013) + uRide.lv + "/" + data.lvMax;
			if (uRide.lv < data.lvMax) // 升级
			{
				User_ride uRideNext = uRide.Copy();
				// Bars 0-3 show the current level and bars 4-7 the next level, both as fractions
				// of the lvMax values.
				uRideNext.lv++;
				Property propNext = uRideNext.Property;

				UpdateUISliderProperty(0, prop, propMax);
				UpdateUISliderProperty(4, propNext, propMax);
				txtTitleInfo.text = Language.Get(30024);
				SetTextActivie(true);
				// 升/进阶 1级 消耗货币
				costGold = DataPort.ride.GetRideNextCostCoin(data, uRideNext.lv);
				txtCoin.text = Func.Obj2StringNumber(costGold);
				// 消耗粮草
				costFood = DataPort.ride.GetRideNextCostFood(data, uRideNext.lv);
				txtProvisions.text = Func.Obj2StringNumber(costFood);
				txtBtnUpgrade.text = Language.Get(30025);
				btnUpgrade.interactable = true;
			}
			else
			{
				UpdateUISliderProperty(0, prop, propMax);
				UpdateUISliderProperty(4, prop, propMax);

				// At max level there is nothing to advance when there is no successor or when
				// DataPort.ride already contains the successor. In both cases the button is
				// disabled and the full marker replaces the cost panel.
				if (data.nextId == 0)
				{
					txtCoin.text = "0/0";
					txtBtnUpgrade.text = Language.Get(30026);
					btnUpgrade.interactable = false;
					full.gameObject.SetActive(true);
					panel_cost.SetActive(false);
				}
				else if (DataPort.ride.IsContainRideId(data.nextId))
				{
					txtCoin.text = "0/0";
					txtBtnUpgrade.text = Language.Get(30026);
					btnUpgrade.interactable = false;
					full.gameObject.SetActive(true);
					panel_cost.SetActive(false);
				}
				else
				{
					// Advance view: SetTextActivie(false) hides the coin and food texts and shows
					// the rise button and the material display for the current rideType.
					txtTitleInfo.text = Language.Get(30027);
					SetTextActivie(false);

					switch (VersionInit.Instance.versionVo.rideType)
					{
						case VersionEnum.RideType.Stone:
							// 进阶石消耗
							User_item item = DataPort.item.GetUserBag(BaseIDSet.ITEM_RIDE_STONE);
							// A missing bag entry counts as zero stones. OnClickBtnUpgrade
							// searches for the red colour tag written here, so this markup and
							// that check must change together.
							if (item == null)
							{
								txtStone.text = "<color=red>0</color>/" + Func.Obj2StringNumber(data.stone);
								stoneEnough = false;
							}
							else
							{
								// 道具够，白色，不够红色
								stoneEnough = item.num >= data.stone;
								txtStone.text = stoneEnough ? Func.Obj2StringNumber(item.num) + "/" + Func.Obj2StringNumber(data.stone) : "<color=red>" + Func.Obj2StringNumber(item.num) + "</color>" + "/" + Func.Obj2StringNumber(data.stone);
							}
							break;

						case VersionEnum.RideType.Advance:
							UpdateItems(Data.evo_cost);
							break;

						default:
							break;
					}
				}
			}

			// The fantasy button appears when any base ride in this ride's group has a successor
			// (nextId not 0).
			Base_ride t = DataPort.ride.ListBase.Find(d => d.groupId == uRide.BaseRide.groupId && d.nextId != 0);
			if (t != null)
			{
				btnFantasy.gameObject.SetActive(true);
			}
			else
			{
				btnFantasy.gameObject.SetActive(false);
			}


			// The equip button text depends on whether RideUpController reports this ride as
			// equipped.
			if (RideUpController.Instance.IsRideEquiped(uRide.rid))
			{
				txtBtnEquip.text = Language.Get(30028);
			}
			else
			{
				txtBtnEquip.text = Language.Get(30029);
			}

			curBaseRide = uRide.BaseRide;
		}
		else
		{
			SelectUI(1);

			rideInfo.Data = Data;
			// 为拥有，展示该坐骑，模型，属性
			if (RideUpController.Instance.IsRideEquiped(data.id))
			{
				txtBtnEquip.text = Language.Get(30028);
			}
			else
			{
				txtBtnEquip.text = Language.Get(30030);
			}

			// Rides without exId show a price and a hint, checked in this order: achievement, then
			// activity, then the generic hint.
			if (data.exId == 0)
			{
				// The price text is element 1 of the ':' split of element 0 of the ',' split of
				// price, using the ToArray helper.
				txtSpar.text = Data.price.ToArray(',')[0].ToArray(':')[1];
				// 钻石api
				if (data.achvId > 0)
				{
					// 完成成就获得
					Base_achieve ba = DBManager.I.DBH.GetBaseData<Base_achieve>(data.achvId);
					txtReminder.text = Language.Get(30031, ba.name);
				}
				else if (data.activityId > 0)
				{
					// 活动期间获得
					txtReminder.text = Language.Get(30032);
				}
				else
				{
					// 开启更多关卡获得
					txtReminder.text = Language.Get(30033);
				}
			}
			else
			{
				// When exId is set, the hint names the base ride whose id equals exId.
				Base_ride ref_ride = DataPort.ride.ListBase.Find(d => d.id == Data.exId);
				txtReminder.text = Language.Get(30036, ref_ride.name);
			}

			// A temporary level-1 record gives the preview stats shown for a ride the player does
			// not own.
			User_ride uRideNew = new User_ride();
			uRideNew.rid = data.id;
			uRideNew.lv = 1;
			Property prop = uRideNew.Property;

			UpdateUITextProperty(prop);

			User_ride uRideMax = uRideNew.Copy();
			uRideMax.lv = data.lvMax;
			Property propNext = uRideMax.Property;

			UpdateUISliderProperty(0, prop, propNext);
			// A ride that is not owned has no next-level comparison, so the four next-level bars
			// are emptied.
			for (int i = 4; i < 8; i++)
			{
				slidProperty[i].value = 0;
			}

			Base_ride t = DataPort.ride.ListBase.Find(d => d.groupId == Data.groupId && d.nextId != 0);
			if (t != null)
			{
				btnFantasy.gameObject.SetActive(true);
			}
			else
			{
				btnFantasy.gameObject.SetActive(false);
			}

			// The skill icon and text are filled only in this branch; pressing and releasing the
			// icon shows and hides a brief tip.
			skill = new User_skill(1, DataPort.user.data.roleId, data.skillId, 5);
			curBaseRide = Data;

			skillIcon.UserSkill = skill;
			skillIcon.onPointerDownIcon = onPointerClickDownSkillIcon;
			skillIcon.onPointerUpIcon = onPointerClickUpSkillIcon;
			txtSkillInfo.text = skill.Info;
		}
	}

	/// <summary>
	/// index 0 selects the owned layout and 1 the not-owned layout. It decides the background
	/// height (352 or 523), the fantasy button anchor and the anchors of the first four bars.
	/// </summary>
	private void SelectUI(int index)
	{
		Vector2 baSizeDelta = transformBg.sizeDelta;
		// 有无坐骑
		switch (index)
		{
			case 0:
				hasRide.gameObject.SetActive(true);
				hasNoRide.gameObject.SetActive(false);
				btnFantasy.GetComponent<RectTransform>().anchoredPosition = new Vector2(fansButtonPosition[0, 0], fansButtonPosition[0, 1]);
				panel_cost.SetActive(true);
				baSizeDelta.y = 352;
				break;
			case 1:
				hasRide.gameObject.SetActive(false);
				hasNoRide.gameObject.SetActive(true);
				btnFantasy.GetComponent<RectTransform>().anchoredPosition = new Vector2(fansButtonPosition[1, 0], fansButtonPosition[1, 1]);
				panel_cost.SetActive(false);
				baSizeDelta.y = 523;
				break;
		}

		// 背景图，外框长度
		transformBg.sizeDelta = baSizeDelta;
		// 四条进度条位置
		for (int i = 0; i < 4; i++)
		{
			Slider t = slidProperty[i];
			switch (index)
			{
				case 0:
					t.GetComponent<RectTransform>().anchoredPosition = new Vector3(hasRidePosition[i, 0], hasRidePosition[i, 1], 0);
					break;
				case 1:
					t.GetComponent<RectTransform>().anchoredPosition = new Vector3(hasNoRidePosition[i, 0], hasNoRidePosition[i, 1], 0);
					break;
			}
		}
		// full is hidden on every switch; UpdateUI shows it again only at max level when there is
		// no advance path.
		full.gameObject.SetActive(false);
	}

	/// <summary>
	/// Passes the cost string to checkItemGroup only in Advance mode and only when the group is
	/// assigned.
	/// </summary>
	private void UpdateItems(string s)
	{
		if (VersionInit.Instance.versionVo.rideType == VersionEnum.RideType.Advance && checkItemGroup != null)
		{
			checkItemGroup.SetData(s);
		}
	}

	/// <summary>
	/// true shows the level-up set (coin and food texts, upgrade button). false shows the advance
	/// set: the rise button plus the stone texts in Stone mode, or the item group in Advance mode.
	/// </summary>
	private void SetTextActivie(bool value)
	{
		// 坐骑等级，经验
		txtCoin.gameObject.SetActive(value);
		txtProvisions.gameObject.SetActive(value);

		// 进阶道具
		switch (VersionInit.Instance.versionVo.rideType)
		{
			case VersionEnum.RideType.Stone:
				txtStone.gameObject.SetActive(!value);
				txtStoneInfo.gameObject.SetActive(!value);
				if (checkItemGroup != null)
				{
					checkItemGroup.gameObject.SetActive(!value);
				}

				break;
			case VersionEnum.RideType.Advance:
				txtStone.gameObject.SetActive(false);
				txtStoneInfo.gameObject.SetActive(false);
				checkItemGroup.gameObject.SetActive(!value);
				break;
		}

		// 升级
		button_Upgrade.gameObject.SetActive(value);
		Button_Rise.gameObject.SetActive(!value);
	}

	/// <summary>
	/// Shows a brief tip with the skill name and description at the icon's world position;
	/// onPointerClickUpSkillIcon hides it on release.
	/// </summary>
	private void onPointerClickDownSkillIcon(HeroSkillIcon sIcon)
	{
		User_skill userInfo = sIcon.UserSkill;
		string info = userInfo.Info;
		Vector3 pos = Vector3.zero;
		pos.x = sIcon.transform.position.x;
		pos.y = sIcon.transform.position.y;
		pos.z = sIcon.transform.position.z;
		TipBriefVO vo = new TipBriefVO(userInfo.BSkill.name, info, pos);
		DataPort.tip.ViewBriefShow(vo);
	}

	private void onPointerClickUpSkillIcon(HeroSkillIcon sIcon)
	{
		DataPort.tip.ViewBriefHide();
	}

	private void OnHideSkillComCellTip()
	{
		DataPort.tip.ViewBriefHide();
	}

	/// <summary>
	/// Slots 0-3 take the names of Hp, Attack, PDef and MDef and slots 4-7 take the matching
	/// values, so the array must hold at least eight texts.
	/// </summary>
	private void UpdateUITextProperty(Property prop)
	{
		// 属性名
		txtProperty[0].text = Property.GetFieldName(PropertyField.Hp);
		txtProperty[1].text = Property.GetFieldName(PropertyField.Attack);
		txtProperty[2].text = Property.GetFieldName(PropertyField.PDef);
		txtProperty[3].text = Property.GetFieldName(PropertyField.MDef);

		// 属性值
		txtProperty[4].text = Func.Obj2StringNumber(prop.hp);
		txtProperty[5].text = Func.Obj2StringNumber(prop.attack);
		txtProperty[6].text = Func.Obj2StringNumber(prop.pDef);
		txtProperty[7].text = Func.Obj2StringNumber(prop.mDef);
	}

	/// <summary>
	/// Fills four bars in a row, starting at idx, with cur/max for each stat, and uses 0 when max
	/// is 0 to avoid dividing by zero. For example, hp 50 of max 200 gives 0.25.
	/// </summary>
	private void UpdateUISliderProperty(int idx, Property cur, Property max)
	{
		slidProperty[idx].value = max.hp == 0 ? 0 : (float) cur.hp / max.hp;
		slidProperty[idx + 1].value = max.attack == 0 ? 0 : (float) cur.attack / max.attack;
		slidProperty[idx + 2].value = max.pDef == 0 ? 0 : (float) cur.pDef / max.pDef;
		slidProperty[idx + 3].value = max.mDef == 0 ? 0 : (float) cur.mDef / max.mDef;
	}

	/// <summary>
	/// Opens the panel on the cell's bRideLast record.
	/// </summary>
	public void OnShowFromRideGroupListCell(RideGroupListCell c)
	{
		gameObject.SetActive(true);
		Data = c.bRideLast;
	}

	private void OnClickRideComCell(RideGroupListCell gc, RideComCell c)
	{
		Data = c.Data;
	}

	/// <summary>
	/// Hides the panel and notifies rideController through OnHideRideDetail.
	/// </summary>
	public void OnClickBtnClose()
	{
		gameObject.SetActive(false);
		rideController.OnHideRideDetail();
	}

	public void OnClickBtnEquipRide()
	{
		// Passes null when this ride is already equipped and the ride itself otherwise, then
		// refreshes the button text.
		RideUpController.Instance.OnEquipBaseRide(RideUpController.Instance.IsRideEquiped(data.id) ? null : Data);
		UpdateUI();
	}

	/// <summary>
	/// Below lvMax, sends a level-up request after the gold and food checks. At lvMax, sends an
	/// advance request after the material check for the current rideType. Both reply callbacks
	/// refresh the panel.
	/// </summary>
	public void OnClickBtnUpgrade()
	{
		User_ride uRide = DataPort.ride.GetUserRideId(data.id);
		// 非满级，升级
		if (uRide.lv < data.lvMax)
		{
			// Uses the costs cached by the last UpdateUI, so they match what the panel shows.
			int costGold1 = costGold;
			int costFood1 = costFood;

			//正在进行经验升级
			// 金币
			if (DataPort.user.data.gold < costGold1)
			{
				// 金币不足
				DataPort.tip.ViewSys(Language.Get(12013), false);
				return;
			}

			// 粮草
			if (DataPort.user.data.food < costFood1)
			{
				// A food shortage also opens the get-way view for food before the message appears.
				DataPort.tip.ViewGetWayTo("food");
				DataPort.tip.ViewSys(Language.Get(30034), false);
				return;
			}

			JsonData content = new JsonData();
			content["rid"] = data.id;
			SocketController.api("Ride.LvUp", content, (j) =>
			{
				RideUpController.Instance.UpdateProperty();
				RideUpController.Instance.PlayEffRideLvUp(uRide.rid);
				PlayEff();
				UpdateUI();
			}, true);
		}
		else
		{
			switch (VersionInit.Instance.versionVo.rideType)
			{
				case VersionEnum.RideType.Stone:
					// 阶段提升
					if (txtStone.text.Contains("red"))
					{
						OpenBuyTip();
						DataPort.tip.ViewSys(Language.Get(30035), false);
						return;
					}

					break;
				case VersionEnum.RideType.Advance:
					if (!checkItemGroup.IsAllEnough())
					{
						DataPort.tip.ViewSys(Language.Get(10033), false);
						return;
					}

					break;
			}

			JsonData content = new JsonData();
			content["rid"] = data.id;
			SocketController.api("Ride.GrowUp", content, (j) =>
			{
				RideUpController.Instance.UpdateProperty();
				// next is read before Data is replaced, so Data.nextId still refers to the ride
				// that was advanced. Setting Data last moves the panel to the new ride.
				Base_ride next = DBManager.I.DBH.SelectFirstDB<Base_ride>("base_ride","id=" + Data.nextId, string.Empty);
                RideUpController.Instance.OnUpgradeRide(Data);
				UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipGetRide",
					ViewState.Show, next, true, false, false, o => { });
				Data = next;
			}, true);
		}
	}

	/// <summary>
	/// Builds a buy tip for the ride stone. Name and description come from base_item, and the price
	/// comes from the base_shop row whose award is "i_" plus the stone id. A successful purchase
	/// refreshes the panel.
	/// </summary>
	private void OpenBuyTip()
	{
		TipBuyVo vo = new TipBuyVo();
		Base_item item = DBManager.I.DBH.SelectFirstDB<Base_item>("base_item", "id=" + BaseIDSet.ITEM_RIDE_STONE, string.Empty);
		Base_shop shop = DBManager.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + BaseIDSet.ITEM_RIDE_STONE + "'", string.Empty);
		vo.baseId = item.id;
		vo.name = item.name;
		vo.content = item.info;
		vo.currency = Currency.Spar;
		vo.originData = item;
		vo.baseId = shop.id;
		vo.price = shop.price;
		vo.onSuccess = () => { UpdateUI(); };
		DataPort.tip.ViewBuy(vo);
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Opens a fixed-quantity buy tip priced from the ride's shop row and refreshes the panel on
	/// success. It also cancels any pending skill-tip hide and hides the tip at once.
	/// </summary>
	public void OnClickBtnBuyRide()
	{
		TipBuyVo vo = new TipBuyVo();
		vo.name = data.name;
		vo.content = data.info;
		vo.currency = Currency.Spar;
		vo.originData = data;
		vo.baseId = data.shopId;
		vo.isChangeNum = false;
		Base_shop shop = DBManager.I.DBH.GetBaseData<Base_shop>(data.shopId);
		vo.price = shop.price;
		vo.onSuccess = () => { UpdateUI(); };
		DataPort.tip.ViewBuy(vo);
		if (IsInvoking("OnHideSkillComCellTip"))
		{
			CancelInvoke("OnHideSkillComCellTip");
		}

		OnHideSkillComCellTip();
	}

	/// <summary>
	/// Loads the ride's group record into the fantasy panel and shows it, then hides this panel's
	/// model and fantasy button.
	/// </summary>
	public void OnClickBtnFantasy()
	{
		Base_ride_group brg = DBManager.I.DBH.SelectFirstDB<Base_ride_group>("base_ride_group",
			"id=" + data.groupId, string.Empty);
		rideFantastyController.Data = brg;
		rideFantastyController.gameObject.SetActive(true);
		SetModelRide(false);
	}

	/// <summary>
	/// Spawns the first effect prefab under the model through ObjectPoolManager after a level-up
	/// reply.
	/// </summary>
	private void PlayEff()
	{
		ObjectPoolManager.Spawn(preEffRide[0], modelRide.transform, 3f);
	}

	/// <summary>
	/// The model and the fantasy button are shown or hidden together; RideFantastyController calls
	/// this when it refreshes and when it closes.
	/// </summary>
	public void SetModelRide(bool value)
	{
		modelRide.gameObject.SetActive(value);
		btnFantasy.gameObject.SetActive(value);
	}
}
