/*
 * Decides which main-screen bars, floor buttons, 3D scene and common background are visible, based
 * on which named views are currently open. Views report opening and closing through the static
 * SetStatus and SetStatusScene, which route to the singleton. Each view name is matched against
 * fixed lists and added to or removed from one or more sets. updateUI, upDataSceneCTRL and
 * upDataCommBG_CTRL then recompute visibility from how many entries each set holds. SetStatus
 * forwards to the scene path only on open, so closing a scene view needs its own
 * SetStatusScene(name, false). SetBgPosition moves a view's background under BG_Back and back
 * again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainBarShowHide : MonoBehaviour
{
    [SerializeField] private GameObject       contMain;
    [SerializeField] private GameObject       bar_Main;
    [SerializeField] private GameObject       bar_Menu;
    [SerializeField] private GameObject       bar_Farm;
    [SerializeField] private GameObject       cont_Farm;
    [SerializeField] private GameObject       bar_Floor;
    [SerializeField] private GameObject       bar_Top;
    [SerializeField] private GameObject       commonBg;
    [SerializeField] private GameObject       BG_Back;
    [SerializeField] private Button[]         btns;

    /// <summary>
    /// Views in this set hide both the top bar and the main bar, overriding the city and farm
    /// choice.
    /// </summary>
    private Dictionary<string, bool> dictAll = new Dictionary<string, bool>();
    
    // 屏蔽菜单按钮，因有些界面需要自己的专属菜单按钮
    private Dictionary<string, bool> dictMenu    = new Dictionary<string, bool>();
    //屏蔽TOP
    private Dictionary<string, bool> dictTop     = new Dictionary<string, bool>();
    //屏蔽底图
    private Dictionary<string, bool> dictFloor   = new Dictionary<string, bool>();
    //屏蔽场景
    private Dictionary<string, bool> dictScene   = new Dictionary<string, bool>();
    //屏蔽底部按钮
    private Dictionary<string, bool> dictBtnFloors = new Dictionary<string, bool>();
    //屏蔽进入时候刷新界面
    private Dictionary<string, bool> dictCommBG   = new Dictionary<string, bool>();

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. While it is null, the static methods change no bars
    /// or scene state.
    /// </summary>
    public static MainBarShowHide instance;

	#region Unity回调方法

	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		updateUI();
	}

	public static void SetStatus(string viewName, bool isAwake)
	{
		if (instance)
		{
			instance.setStatus(viewName, isAwake);
		}

		if (isAwake)
		{
			SetStatusScene(viewName, isAwake);
		}
	}

	public static void SetStatusScene(string viewName, bool isAwake)
	{
		if (instance)
		{
			instance.setStatusScene(viewName, isAwake);
		}
	}

	public static void SetBgPosition(string viewName, bool isShow, GameObject bg, GameObject oldParent)
	{
		if (bg != null && instance != null && instance.BG_Back != null)
		{
			if (isShow)
			{
				bg.transform.SetParent(instance.BG_Back.transform, false);
			}
			else
			{
				// If the background cannot be returned to its old parent, for example when
				// oldParent is null, it is destroyed instead.
				try
				{
					bg.transform.SetParent(oldParent.transform, false);
				}
				catch (Exception e)
				{
					Destroy(bg);
				}
			}
		}

		// Runs even when bg is null, so the UI back camera stays on exactly while BG_Back has any
		// child.
		if (instance && instance.BG_Back && UIController.instance)
		{
			UIController.instance.setCameraUIBackActive(instance.BG_Back.transform.childCount > 0);
		}
	}

	/// <summary>
	/// Only true is ever stored and closing removes the key, so each set is simply the names of the
	/// open views in it. Reopening the same view does not add a second entry.
	/// </summary>
	private void addKey(Dictionary<string, bool> dict, bool isAwake, string viewName)
	{
		if (isAwake)
		{
			if (dict.ContainsKey(viewName))
			{
				dict[viewName] = true;
			}
			else
			{
				dict.Add(viewName, true);
			}
		}
		else
		{
			dict.Remove(viewName);
		}
	}

	/// <summary>
	/// Because every stored value is true, this returns the number of open views in the set. For
	/// example, Bag and Mission open in dictTop gives 2, which is above 0, so the top bar shows.
	/// </summary>
	private int ShowOrHide(Dictionary<string, bool> dict)
	{
		int ret = 0;
		foreach (string key in dict.Keys)
		{
			if (dict[key] == true)
			{
				ret++;
			}
			else
			{
				ret--;

			}


		}
		return ret;
	}
	
	/// <summary>
	/// 隐藏或者显示Bar
	/// </summary>
	private void updateUI()
	{
		// In the city, the top bar replaces the main bar while any dictTop view is open. In the
		// farm, the top bar always shows. Other scenes leave both bars as they are.
		if (MainController.curScene == "city")
		{
			if (ShowOrHide(dictTop) > 0)
			{
				bar_Top.gameObject.SetActive(true);
				bar_Main.gameObject.SetActive(false);
			}
			else
			{
				bar_Top.gameObject.SetActive(false);
				bar_Main.gameObject.SetActive(true);
			}
		}
		else if (MainController.curScene == "farm")
		{
			bar_Top.gameObject.SetActive(true);
			bar_Main.gameObject.SetActive(false);
		}

		bar_Floor.gameObject.SetActive(ShowOrHide(dictFloor) <= 0);    
		bar_Menu.gameObject.SetActive(ShowOrHide(dictMenu) <= 0);
		if(MainController.instance)
        {
        	// Each of these four floor buttons is disabled while its own view is open.
        	MainController.instance.setFloorBtnInteractable("SuperEquip",floorBtnStatus("SuperEquip"));
        	MainController.instance.setFloorBtnInteractable("Mission",floorBtnStatus("Mission" ));
        	MainController.instance.setFloorBtnInteractable("HeroUpgradeMainRole",floorBtnStatus("HeroUpgradeMainRole") );
        	MainController.instance.setFloorBtnInteractable("HeroPet",floorBtnStatus("HeroPet") );
        }

		// Applied last, so dictAll hides both bars even after the scene branch showed one.
		if (ShowOrHide(dictAll) > 0)
		{
			  bar_Top.gameObject.SetActive(false);
			  bar_Main.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A view that is not in dictBtnFloors keeps its button interactable.
	/// </summary>
	private bool floorBtnStatus(string _viewName)
	{
		if(dictBtnFloors.ContainsKey(_viewName))
		{
			return !dictBtnFloors[_viewName];
		}
		return true;
	}
	/// <summary>
	/// 隐藏或者显示场景
	/// </summary>
	private void upDataSceneCTRL()
	{
		// The scene, farm container and scene camera show only when no dictScene view is open.
		// Hiding the farm also hides the treasure chest effects.
		bool isShow = ShowOrHide(dictScene) <= 0;
		if (ControllerScene.instance != null)
		{
			ControllerScene.instance.setShowHideScene(isShow);
		}

		if (cont_Farm != null && cont_Farm.gameObject != null)
		{
			cont_Farm.gameObject.SetActive(isShow);
			if(GulfTreasure .instance != null && isShow == false)
			{
				GulfTreasure.instance.HideChestAllEff();
			}
		}

		if (ControllerScene.instance)
		{
			ControllerScene.instance.camera.gameObject.SetActive(isShow);

		}

	}
	//屏蔽进场景刷新背景
	private void upDataCommBG_CTRL()
	{
		// The common background is active exactly while at least one dictCommBG view is open,
		// which is the inverse of isShow.
		bool isShow = ShowOrHide(dictCommBG) <= 0;

		if (commonBg != null)
		{
			commonBg.SetActive(!isShow);
		}
	}

	private void OnDestroy()
	{
		dictTop.Clear();
		dictFloor.Clear();
		dictScene.Clear();
		dictCommBG.Clear();
		dictAll.Clear();
		instance = null;
	}

	#endregion

	#region 控制方法

	void setStatusScene(string viewName, bool isAwake)
	{
		// Without a MainController, the scene and background sets are emptied and no visibility is
		// recomputed.
		if (MainController.instance == null)
		{
			this.dictScene.Clear();
			this.dictCommBG.Clear();
			return;
		}

		// The two switches overlap: a name such as Bag is added both to the scene set and to the
		// background set.
		switch (viewName)
		{
			case "ReadyFightActivBoar":
			case "ReadyFightActiv":
			case "TowerPanel":
			case "TowerDespair":
			case "MaidLive2D":
			case "CopySelect":
			case "ChouCardV2":
			case "DressUp":
			case "Ladder":
			case "LadderMonth":
			case "KingOfBattle":
			case "RideDressUp":
			case "GuildMain":
			case "HeroUpgradeMainRole":
			case "HeroPet":
			case "Mission":
            case "Bag":
            case "EquipsStrengthen":
            case "EquipsRefine":
            case "EquipsStone":
			case "MonsterCard":
			case "SuperEquip":
			case "ActivityYY":
			//204先解决吧遮挡的问题
			case "GuideStrengthen" :
			addKey(this.dictScene, isAwake, viewName);
			upDataSceneCTRL();
			break;
		}

		switch (viewName)
		{
			case "HeroUpgradeMainRole":
			case "HeroPet":
			case "Mission":
			case "Bag":
			case "EquipsStrengthen":
			case "EquipsRefine":
			case "EquipsStone":
			case "Chat":
			case "ActivityYY":
			case "GuideStrengthen" :
			addKey(dictCommBG, isAwake, viewName);
			upDataCommBG_CTRL();
			break;
			
		}

	}

	void setStatus(string viewName, bool isAwake)
	{
		// Without a MainController, the bar and button sets are emptied and the bars are left
		// untouched.
		if (MainController.instance == null)
		{
			this.dictMenu.Clear();
			this.dictTop.Clear();
			this.dictFloor.Clear();  
			this.dictBtnFloors.Clear();
			return;
		}

		//底部按钮界面
		switch (viewName)
		{
			case "SuperEquip":
			case "Mission":
			case "HeroUpgradeMainRole":
			case "HeroPet":
			addKey(dictBtnFloors, isAwake, viewName);
			updateUI();
			break;
		}
		switch(viewName)
		{
			case "NpcTalkV2":
			case "WorldBoss":
			case "KingOfBattle":
			addKey(dictFloor, isAwake, viewName);
			updateUI();
			break;
		}
		switch (viewName)
		{
			case "ReadyFightActivBoar":
			case "ReadyFightActiv":
			case "TowerPanel":
			case "TowerDespair":
			case "MaidLive2D":
			case "CopySelect":
			case "GuildMain":
			case "MonsterCard":
			addKey(this.dictFloor, isAwake, viewName);
			addKey(this.dictTop, isAwake, viewName);
			updateUI();
			break;
			case "GuideStrengthen":
			case "ReadyFight":
			case "Hero":
			case "HeroUpgrade":
			case "HeroUpgradeMainRole":
			case "ChouCardV2":
			case "DressUp":
			case "LadderMonth":
			case "Ladder":
			case "KingOfBattle":
			case "RideDressUp":
			case "Exchange":
			case "Activity":
			case "HeroPet":
            case "EquipsStone":
            case "EquipsRefine":
            case "EquipsStrengthen":
			case "Mission":
			case "Bag":
			case "SuperEquip" :
			case "ActivityYY" :
			addKey(dictTop, isAwake, viewName);
			updateUI();
			break;
			case "GulfTreasure":
			addKey(dictMenu, isAwake, viewName);
			updateUI();
			break;
		}

		switch (viewName)
		{
			case "MonsterCard":
			case "GuildBossReadyFight":
			addKey(dictAll, isAwake, viewName);
			updateUI();
			break;

		}
	}

	#endregion
}
