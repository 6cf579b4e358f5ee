/*
 * Drives an equipment panel for a User_pet with up to six slots, where slot index i holds the
 * equip whose type is i + 1. UpdateUI lazily builds a CommonCell per slot and shows either the
 * equip or a plus image. It then picks the selected slot curPosition, feeds equipInfoCell and the
 * selection circle, and refreshes gem markers and named red messages. Click handlers open other
 * views through UIViewSwitcher and register listeners that hide the hero model and this panel as
 * those views show. When those views hide, OnOtherUIHide reactivates everything and reassigns Data
 * from the current role; Awake publishes the static instance and OnDestroy clears it.
 */
using UnityEngine;
using Weak;
using System.Collections.Generic;
using UnityEngine.UI;
using Weak.Step;
using System;
using LitJson;

public class HeroEquipController : UIDataController<User_pet>
{

	/// <summary>
	/// One cell per slot, indexed by equip type minus one; it is pre-filled with six nulls so
	/// UpdateUI can test and create cells by index.
	/// </summary>
	private List<CommonCell> commonCells;
	/// <summary>
	/// Slot anchors for cells, the selection circle and the equip effect; this array and the
	/// parallel arrays below, red included, are indexed by equip type minus one, and its length
	/// must not exceed the six entries of commonCells.
	/// </summary>
	[SerializeField] private Transform[] equipsTrans;
	[SerializeField] private Image [] imgequips;
	[SerializeField] private Image [] imgequipsIcon;
	[SerializeField] private GameObject[] addEquips;
	[SerializeField] private HeroModel heroModel;
	[SerializeField] private EquipInfoCell equipInfoCell;
	[SerializeField] private Button btn_equipMaster;

	[SerializeField] private GameObject fx_circle; //选中时 特效
    [SerializeField] private GameObject[] red;  // 0-5 是数组 red

	[SerializeField] private GameObject fx_circle_container; //特效的生成容器
	[SerializeField] private GameObject fx_eff_equip; //装备时的特效

	/// <summary>
	/// Selected slot as a 1-based equip type; -1 means none, which hides the circle and makes the
	/// stone, refine and strengthen buttons show a tip instead of opening.
	/// </summary>
	private int curPosition = -1;
	private int beforeGrow = -1;
	private int beforePhase = -1;
	/// <summary>
	/// False until the first UpdateUI has chosen a slot, which selects which of the two selection
	/// branches runs.
	/// </summary>
	private bool enterUI = false;
	public static HeroEquipController instance;
	/// <summary>
	/// Seeded from the role's equip count in Awake; once true, UpdateStrengthMaster stops spawning
	/// the full-set effect, so it plays once when the count reaches six.
	/// </summary>
	private bool isAllEquiped=false;
	private bool firstEnter;

	void Awake()
	{
		instance = this;
		equipInfoCell.changeEquip = OnClickChangeEquip;
		isAllEquiped = DataPort.user.Role.Equips.Count == 6 ? true : false;
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// Runs whenever the panel is deactivated, including through HideUI, so the circle and model
	/// never stay visible without it.
	/// </summary>
	void OnDisable()
	{
		fx_circle.SetActive(false);
        heroModel.gameObject.SetActive(false);
        firstEnter = false;
	}


	/// <summary>
	/// Only role data reaches the model; any other pet passed here is ignored.
	/// </summary>
	void OnRoleUpdate(User_pet up)
	{
		if(up.IsRole())
		{
			heroModel.Data = up;
		}
	}


	void Start()
	{
	}

	/// <summary>
	/// Opens EquipList on the main canvas with this panel's position plus the clicked equip's
	/// career and type; the model and panel are hidden before the list shows and restored through
	/// OnOtherUIHide after it hides.
	/// </summary>
	void OnClickChangeEquip(User_equip equip)
	{
		//-------------------------------- 打开装备漩涡的界面以及打开之前根据需求更改的一些数据
		Base_equip be = equip.BaseEquip;
		UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "EquipList", ViewState.Show, new Dictionary<string, int>() { { "position", Data.position }, { "career", be.career }, { "type", be.type } }, true, true, false, _obj =>
		{
			var v = _obj.GetComponent<UIView>();
			v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(() => {   //打开界面之前
				SetHeroModel(false);
			});
			v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(() => {  //打开界面之前
				HideUI();
			});
			v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);

            
		});
		//----------------------------------

	}

	/// <summary>
	/// Shared restore step for every view opened from here: reactivates panel and model, then
	/// reassigns Data from DataPort.user.Role so changes made in that view are picked up, and shows
	/// the main role panel again when it exists.
	/// </summary>
	void OnOtherUIHide()
    {
		//创建界面时：将要加载的界面隐藏的，通过打开界面的响应方法调用
		gameObject.SetActive(true);
		heroModel.gameObject.SetActive(true);
		Data = DataPort.user.Role;
		if (HeroUpgrade_MainRole.instance != null)
		{
			HeroUpgrade_MainRole.instance.SetPanel(true);
		}

	}

	/// <summary>
	/// Does nothing when the cells were never created; otherwise clears each cell before emptying
	/// the list.
	/// </summary>
	private void clearCommonCells()
	{
		if (commonCells != null)
		{
			foreach (var item in commonCells)
			{
				item.Clear();
			}
			commonCells.Clear();
		}
	}
	public override void UpdateUI()
	{
		base.UpdateUI();

		//初始化 CommonCell
		if (commonCells == null)
		{
			// Six null placeholders let the loop below check and assign cells by index.
			commonCells = new List<CommonCell>(6);
			for (int i = 0; i < 6; i++)
			{
				commonCells.Add (null);
			}
		}		
		for (int i = 0; i < equipsTrans.Length; i++)
		{
			//这里是创建图片的显示 应该是按25 26 27 28 29 210来排的
			if (commonCells[i] == null)
			{
				CommonCell cell = CommonCell.Create(equipsTrans[i]);	//创建对象
				// New cells start at zero scale so an empty slot shows nothing until an equip is
				// found for it.
				cell.transform.localScale = Vector3.zero;
				commonCells[i] = cell;
			}

			//找到对应位置的装备数据
			User_equip ue = Data.Equips.Find (d => d.BaseEquip.type == (i + 1));
			//这里找到和当前角色相同的装备 
			List<User_equip> userEquipList = DataPort.equip.GetUserEquipList(Data.BasePet.career, (int)(Enm_Position)(i + 1), false);



			// Because slot i is searched for type i + 1, ue.BaseEquip.type - 1 equals i here; the
			// cell is shown and clicking it selects that slot.
			if (ue != null)
			{
				//将找到的装备渲染
				CommonCell cell = commonCells[ue.BaseEquip.type - 1];
				cell.Data = new CommonCellData(ue);
				cell.onPointerClick = OnClickSelectOtherEquip;		//通过这个方法实现 点击装备，打开左边装备的情况
				cell.transform.localScale = Vector3.one;

				//隐藏按钮
				imgequips[i].enabled = false;
				imgequipsIcon[i].enabled = false; //去掉白十字
			}
			else
			{
				//找到的装备为空 那就显示‘+’图片按钮  WeakTip跳转到to2process（）方法 
				// 使用 AddBtn 16,0,1 教学
                imgequips[i].enabled = true;
                imgequipsIcon[i].enabled = true; //去掉白十字
			}

			//不能装备的话那就显示装备位置的备选装备绿点
			addEquips[i].transform.localScale = (ue == null && userEquipList.Count > 0) ? Vector3.one : Vector3.zero;
		}

		// The master button is visible only when exactly six equips are worn.
		btn_equipMaster.transform.localScale = Data.Equips.Count == 6 ? Vector3.one : Vector3.zero;
		UpdateStrengthMaster ();	//视图更新方法信号的响应 ，更改‘强化大师’特效
		//----------------------------------
		if(!firstEnter || beforePhase != Data.grow)
		{
			//判断用哪个模型
			heroModel.Data = Data;
		}

		//是否是第一次进入UI
		if(!enterUI)
		{
			// During the strengthen tutorial's BeginStrength step, Position_1 is preferred;
			// otherwise, and as its fallback, the first type in SORT_EQUIPS that the role wears
			// wins. Example: wearing only type 4 sets curPosition to 4. If nothing is worn,
			// curPosition keeps its earlier value, initially -1.
			int index = -1; //代表玩家没有装备
			//会强化一次
			if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null
				&& WeakTip.instances.STEP_VO.GetType() == typeof(WeakTip_StMisFirstRoleEquipStrong)
				&& WeakTip.instances.CurrStep == (int)StMisFirstRoleEquipStrong.BeginStrength)
			{
                //找到玩家的武器
				index = Data.Equips.FindIndex(d => d.BaseEquip.type == (int)Enm_Position.Position_1);
				if (index != -1)
				{
					curPosition = (int)Enm_Position.Position_1;
				}
				else
				{
					for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++)
					{
						index = Data.Equips.FindIndex(d => d.BaseEquip.type == GameConfig.SORT_EQUIPS[i]);
						if (index != -1)
						{
							curPosition = GameConfig.SORT_EQUIPS[i];
							break;
						}
					}
				}
                
			}
			else
			{
                //找到玩家装备栏里面的位子

				for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++)
				{
					index = Data.Equips.FindIndex(d => d.BaseEquip.type == GameConfig.SORT_EQUIPS[i]);
					if (index != -1)
					{
						curPosition = GameConfig.SORT_EQUIPS[i];
						break;
					}
				}
				
			}


			enterUI = true;
			// Gets null when no equip matches curPosition.
			equipInfoCell.Data = Data.Equips.Find(d => d.BaseEquip.type == curPosition);
		}
		else
		{



			// Later refreshes rerun the same choice, so a slot picked by OnClickSelectOtherEquip
			// is replaced by the first sorted match whenever UpdateUI runs again with any equip
			// worn.
			int index = -1;
			//在第一次进入之前会强化一次
			if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null
				&& WeakTip.instances.STEP_VO.GetType() == typeof(WeakTip_StMisFirstRoleEquipStrong)
				&& WeakTip.instances.CurrStep == (int)StMisFirstRoleEquipStrong.BeginStrength)
			{
				
				index = Data.Equips.FindIndex(d => d.BaseEquip.type == (int)Enm_Position.Position_1);
				if (index != -1)
				{
					curPosition = (int)Enm_Position.Position_1;
				}
				else
				{
					for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++)
					{
						index = Data.Equips.FindIndex(d => d.BaseEquip.type == GameConfig.SORT_EQUIPS[i]);
						if (index != -1)
						{
							curPosition = GameConfig.SORT_EQUIPS[i];
							break;
						}
					}
				}
			}
			else
			{   //已经进入了 简单找到雇佣的装备栏位置如果没找到返回-1
				for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++)
				{
					index = Data.Equips.FindIndex(d => d.BaseEquip.type == GameConfig.SORT_EQUIPS[i]);
					if (index != -1)
					{
						curPosition = GameConfig.SORT_EQUIPS[i];
						break;
					}
				}
			}

			User_equip cur = Data.Equips.Find(d => d.BaseEquip.type == curPosition);
			equipInfoCell.Data = cur;	//装备数据是经过更新的

		}

		// Converts the 1-based type to an array index, e.g. type 3 to equipsTrans[2]; curPosition
		// -1 gives -2, which hides the circle.
		SetCurrentFxPosition(curPosition-1);	//装备位置选中 绿色光圈 -1是为了和数组匹配
		heroModel.gameObject.SetActive(true);  //英雄装备激活

		UpdateRedMessage();
	}



	/// <summary>
	/// Spawns the equip effect on the master button only on the first refresh that sees six or more
	/// equips.
	/// </summary>
	void UpdateStrengthMaster()
	{
		int count = Data.Equips.Count;

		if (!isAllEquiped && count >= 6)
		{
			ObjectPoolManager.Spawn(fx_eff_equip, btn_equipMaster.gameObject.transform, 2f);	
			isAllEquiped = true;
		}
	}

	/// <summary>
	/// A worn equip gets a marker only when gems are unlocked, the backpack has gems, the equip has
	/// an empty socket, it already holds at least one gem, and some backpack gem with num &gt; 0
	/// has a type none of its gems share. Example: socketed types 1 and 2 with backpack types 2 and
	/// 3 shows the marker because of type 3. Empty slots are not visited, so their markers keep
	/// their state. Named red messages are then refreshed from the deepest names up to role.
	/// </summary>
	void UpdateRedMessage(int index = -1)
	{
		List<User_gem> allGemList = DataPort.gem.GetAllUserGem();   //宝石
		bool gemOpen = OpenFunc.IsOpen(BtnFuncCellType.z主角宝石) ? true : false;

		//有数据
		foreach (var item in Data.Equips)
		{
			if (gemOpen)
			{//宝石功能打开了
				if (allGemList.Count != 0)
				{//有备选宝石
					if (item.HasEmptySlot())
					{//装备具有空的镶嵌位置


						// An equip with no gems shows no marker even when a socket is free.
						if (item.Gems.Count == 0)
						{//装备没有镶嵌宝石()
							red[item.BaseEquip.type - 1].SetActive(false);
						}
						else
						{
							//判断是否存在与其他背包宝石类型相同的情况
							List <int> checkType= new List<int>();
							foreach (var _gems in item.Gems.Values)
							{
								checkType.Add(_gems.BaseGem.type);
							}
							List<User_gem> useableGems = allGemList.FindAll(d => d.num > 0 && checkType.IndexOf(d.BaseGem.type) == -1);
							if (useableGems.Count > 0)
							{
								red[item.BaseEquip.type - 1].SetActive(true);
							}
							else
							{
								red[item.BaseEquip.type - 1].SetActive(false);
							}

						}
					}
					else
					{
						red[item.BaseEquip.type - 1].SetActive(false);
					}
				}
				else
				{//没有备选宝

					red[item.BaseEquip.type - 1].SetActive(false);
					
				}
				
			}else
				red[item.BaseEquip.type - 1].SetActive(gemOpen);
			
		}
		DataPort.redMessage.UpdateMessageByName("role/equip/stone");
		DataPort.redMessage.UpdateMessageByName("role/equip/refine");
		DataPort.redMessage.UpdateMessageByName("role/equip/strengthen");
		DataPort.redMessage.UpdateMessageByName("role/equip");
		DataPort.redMessage.UpdateMessageByName("role");
	}

	/// <summary>
	/// Takes a 0-based slot index; any negative value hides the circle, otherwise it moves to that
	/// slot's world position.
	/// </summary>
	void SetCurrentFxPosition(int value)
	{
		if (value < 0)
		{
			fx_circle.SetActive(false);
		}
		else
		{
			fx_circle.SetActive(true);
			fx_circle.transform.position = equipsTrans[value].position;
		}
	}

	#region PointerClick listeners

	/// <summary>
	/// Opens EquipMaster on the front canvas with the list returned for argument 1; the main role
	/// panel and model are hidden before it shows, this panel after, and OnOtherUIHide restores all
	/// on hide.
	/// </summary>
	public void OnClickEquipMaster()
	{
		List<User_equip> userEquips = DataPort.equip.GetUserEquipList(1);	//目前是指定获得失落的装备

		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipMaster", ViewState.Show, userEquips, true, true, false, _obj =>
		{
			var v = _obj.GetComponent<UIView>();
			v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(() => {  //打开之前
				if (HeroUpgrade_MainRole.instance != null)
				{
					HeroUpgrade_MainRole.instance.SetPanel(false);
				}
				SetHeroModel(false);
			});
			v.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(() => { //打开之后
				HideUI();
			});

			v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}



	/// <summary>
	/// Clicking the already selected slot does nothing; otherwise it advances the tutorial when the
	/// user's teachID is ID_EquipStrong, then selects the slot, shows its equip and moves the
	/// circle.
	/// </summary>
	private void OnClickSelectOtherEquip(CommonCell obj)
	{

		User_equip ue = obj.Data.originData as User_equip;
		if (curPosition != ue.BaseEquip.type)
		{
			if (TeachStepManage.ID_EquipStrong == DataPort.user.data.teachID)
			{
				Teach.StepNext();
			}
			curPosition = ue.BaseEquip.type;

			equipInfoCell.Data = ue;
			SetCurrentFxPosition(curPosition - 1);	
		}
	}
	#endregion

	void Update()
	{
	}

	/// <summary>
	/// Drops the static instance and the equipInfoCell callback so neither keeps pointing at a
	/// destroyed panel.
	/// </summary>
	void OnDestroy()
	{
		clearCommonCells();
		commonCells = null;
		instance = null;
		equipInfoCell.changeEquip = null;
	}



    /// <summary>
    /// position is a 1-based equip type. Only an empty slot with at least one candidate sends
    /// Equip.equip, using this panel's position and the id of the list's first entry; the reply
    /// plays a sound, spawns the effect on that slot, advances the tutorial and rebuilds the panel.
    /// </summary>
    public void OnClickEquipNull(int position)
    {
        int type = position; //这个类型不就代表了装备位置吗------
        User_equip equip = Data.Equips.Find(d => d.BaseEquip.type == type); //此位置的装备是否为空
        if (equip == null)//为空
        {
            //找到该职业能穿戴的专属 优先穿戴怎凉点
            List<User_equip> list = DataPort.equip.GetUserEqlipListOrderByFightPower(
                Data.BasePet.career, type, false);
            if (list.Count >= 1)
            {

                JsonData data = new JsonData ();
				data.SetJsonType (JsonType.Object);
				data ["position"] = Data.position;
				data ["eids"]=list[0].id;

                SocketController.api("Equip.equip", data, jsonData => {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("OneKeyEquip");
                SetEffEquip(type);
                Teach.StepNext();
                    UpdateUI();
                });
            }
        }
    }

	/// <summary>
	/// Reactivates the model before rebuilding, since UpdateUI itself does so only at its end.
	/// </summary>
	void UpdateUIBack()
	{
		heroModel.gameObject.SetActive(true);
		UpdateUI();
	}

	/// <summary>
	/// Server time of the last accepted open click, shared by the stone, refine and strengthen
	/// handlers; a click less than one unit after it is ignored. Example: last 100, a click at 100
	/// is dropped, one at 101 opens.
	/// </summary>
	int currTime;
	/// <summary>
	/// Checks run in order unlock, selection, throttle; the view receives the selected slot as a
	/// 0-based index plus the equip list for this panel's position.
	/// </summary>
	public void OnClickOpenStone()
	{
        if (!OpenFunc.IsOpen(BtnFuncCellType.z主角宝石))
        {
            DataPort.tip.ViewSys(Language.Get(174));
            return;
        }
		
		if (curPosition == -1)
		{
			DataPort.tip.ViewSys(Language.Get(175));
			return;
		}

		if (Singleton.Instance.curServerTime - currTime < 1)
		{
			return;
		}

		currTime = Singleton.Instance.curServerTime;		
		List<User_equip> userEquips = DataPort.equip.GetUserEquipList (Data.position);	


		Dictionary<string, object>  map = new Dictionary<string, object>();
		map.Add("position",curPosition-1);
		map.Add("equips",userEquips);

			

		UIViewSwitcher.LoadToState (UIController.instance.canvasMain.transform, "EquipsStone", ViewState.Show, map, true, true, false, _obj => {
			var v = _obj.GetComponent<UIView> ();
			v.stateTransform [(int)ViewState.Show].callBeforeEnterState.AddListener (() => {
				SetHeroModel(false);
			});

			v.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener (() => {
			    HideUI ();
			});
			v.stateTransform [(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// Same checks and map as the stone view, but gated by the refine unlock.
	/// </summary>
	public void OnClickRefineOpen()
	{
        if (!OpenFunc.IsOpen(BtnFuncCellType.z主角精炼))
        {
            DataPort.tip.ViewSys(Language.Get(174));
            return;
        }
		
		if (curPosition == -1)
		{
			DataPort.tip.ViewSys(Language.Get(175));
			return;
		}

		if (Singleton.Instance.curServerTime - currTime < 1)
		{
			return;
		}
		currTime = Singleton.Instance.curServerTime;


		List<User_equip> userEquips = DataPort.equip.GetUserEquipList (Data.position);	
		Dictionary<string, object>  map = new Dictionary<string, object>();
		map.Add("position",curPosition-1);
		map.Add("equips",userEquips);


		UIViewSwitcher.LoadToState (UIController.instance.canvasMain.transform, "EquipsRefine", ViewState.Show, map, true, true, false, _obj => {
			var v = _obj.GetComponent<UIView> ();
            v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(() => {
                SetHeroModel(false);
            }); //打开之前
			v.stateTransform [(int)ViewState.Show].callAfterEnterState.AddListener(() => {
			    HideUI ();
			}); //打开之后

			v.stateTransform [(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// Opens the refine view for a given 1-based type without the unlock, selection or throttle
	/// checks.
	/// </summary>
	public void OpenRefinethenUI(int position)
	{
		List<User_equip> userEquips = DataPort.equip.GetUserEquipList (Data.position);	
		Dictionary<string, object>  map = new Dictionary<string, object>();
		map.Add("position",position-1);
		map.Add("equips",userEquips);
		UIViewSwitcher.LoadToState (UIController.instance.canvasMain.transform,"EquipsRefine", ViewState.Show, map,true,true,false,  _obj => {
			var v = _obj.GetComponent<UIView>();
			v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener (() => {  //打开界面之前
				SetHeroModel(false);
			});
			v.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener (() => {  //打开界面之后
				HideUI ();
			});
			v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// No unlock check here; only the selection and throttle checks guard OpenStrengthenUI.
	/// </summary>
	public void OnClickStrengthenOpen()
	{
		if (curPosition == -1)
		{
			DataPort.tip.ViewSys(Language.Get(175));
			return;
		}

		if (Singleton.Instance.curServerTime - currTime < 1)
		{
			return;
		}
		currTime = Singleton.Instance.curServerTime;

		OpenStrengthenUI(curPosition);
	}

	/// <summary>
	/// position is a 1-based type and is sent 0-based, as the other equip views expect.
	/// </summary>
	public void OpenStrengthenUI(int position)
	{
		
		List<User_equip> userEquips = DataPort.equip.GetUserEquipList (Data.position);

		//写了2个字段"position "用于选中的装备位置  “equips”用于传递装备数据
		Dictionary<string, object>  map = new Dictionary<string, object>();
		map.Add("position",position-1);
		map.Add("equips",userEquips);

		UIViewSwitcher.LoadToState (UIController.instance.canvasMain.transform, "EquipsStrengthen" ,ViewState.Show,map,true,true,false, _obj => {
			var v = _obj.GetComponent<UIView> ();
			v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener (() => {  //打开之前
				SetHeroModel(false);
			});
			v.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener (() => {  //打开之后
				HideUI ();
			});
			v.stateTransform [(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// type is 1-based; nothing spawns when no effect prefab is assigned.
	/// </summary>
	public void SetEffEquip(int type)
	{
		if(fx_eff_equip!=null){
			ObjectPoolManager.Spawn(fx_eff_equip,equipsTrans[type-1].transform,2f);
		}
		
	}
    public void SetHeroModel(bool value)
    {
        heroModel.gameObject.SetActive(value);
    }

	/// <summary>
	/// Deactivating the panel also runs OnDisable, which hides the circle and model.
	/// </summary>
	void HideUI()
	{
		gameObject.SetActive(false);
		if (HeroUpgrade_MainRole.instance != null)
		{
			HeroUpgrade_MainRole.instance.SetPanel(false);
		}
	}
}
