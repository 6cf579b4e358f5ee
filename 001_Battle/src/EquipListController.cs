/*
 * Fills the equip picker for one slot. A recommended base equip comes first when CommonAPI finds
 * one, followed by the user's equips of the slot's career and type ordered by fight power,
 * optionally leaving out worn items. The slot data comes from the view pipeline before the view
 * shows. A cell click either equips an owned item over the socket or, for the recommended entry,
 * crafts it or opens the ways to obtain its material.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EquipListController : DataListController<System.Object>
{
    [SerializeField]
    private Toggle toggHideEquipped;
    int position;
    int career;
	int type;

    protected override void Awake()
    {
        base.Awake();
        // The filter is stored per user id. A stored 0, which is also what PlayerPrefs returns for
        // a missing key, turns the hide-worn toggle on.
        int currFilter = PlayerPrefs.GetInt("Hero.EquipListFilter" + DataPort.user.data.uid);
        toggHideEquipped.isOn = currFilter == 0 ? true : false;
        toggHideEquipped.onValueChanged.AddListener(OnFilterToggle);
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        // The pipeline dictionary must carry position, career and type; a missing key throws
        // before the list is built.
        Dictionary<string, int> pinelineData = GetPinelineData() as Dictionary<string, int>;
        position = pinelineData["position"];
        career = pinelineData["career"];
		type = pinelineData["type"];
		WeakTip.NextStep("XXOOa");
        UpdateUI();
    }

    public void OnFilterToggle(bool isOn)
    {
        PlayerPrefs.SetInt("Hero.EquipListFilter" + DataPort.user.data.uid, isOn ? 0:1);
        UpdateUI();
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
        EquipListCell c = cell.GetComponent<EquipListCell>();
        // The handler is attached once, when the cell is created; OnUpdateCell only rebinds the
        // data as cells are reused.
        c.onEquip = OnEquip;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        EquipListCell c = cell.GetComponent<EquipListCell>();
        c.Data = dataList[i];
    }

    void UpdateUI()
    {
        List<object> data = new List<object>();

        if (dataList != null)
        {
            dataList.Clear();
        }
        else
        {
            dataList = new List<object>();
        }
		var userEquipList = DataPort.equip.GetUserEqlipListOrderByFightPower(career,type);
        Base_equip recommon = CommonAPI.GetRecommonBaseEquip(userEquipList, career,type, position);
        if (recommon != null)
        {
            dataList.Add(recommon);
        }

		// With the toggle off every item passes; with it on, only items whose position is 0 (not
		// worn) remain.
		userEquipList = userEquipList.FindAll(d =>!toggHideEquipped.isOn||d.position == 0);
		foreach (User_equip userEquip in userEquipList)
        {
            dataList.Add(userEquip);
        }

        Reload();
    }

    void OnEquip(EquipListCell c)
    {
        if (c.Data.GetType() == typeof(User_equip))
        {
			JsonData equipReq = new JsonData();
			equipReq.SetJsonType(JsonType.Object);
			equipReq["position"] = position;
			equipReq["eids"] = (c.Data as User_equip).id;
			// After the server confirms, the view hides and AddEquipEff is queued on the hide
			// state's enter event, so the effect starts after the hide transition.
			SocketController.api("Equip.equip", equipReq, delegate(JsonData p)
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound("OneKeyEquip");
				UIViewSwitcher.SetState(name, ViewState.Hide);
				GetComponent<UIView>().stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(AddEquipEff);
			}, true);
        }
        else if (c.Data.GetType() == typeof(Base_equip))
        {
            Base_equip baseEquip = c.Data as Base_equip;
            string compose = baseEquip.compose;
			string[] composeValues = StringExtensions.ToArray(baseEquip.compose,':');
			int needNum = Convert.ToInt32(composeValues[1]);
			string goID = composeValues[0];
			int iid = Convert.ToInt32(composeValues[0].Substring(2));
            // Only item-based recipes can be crafted here. Equip-based recipes, and items the user
            // does not hold, fall through to the obtain path below.
            if (goID.IndexOf("i_") != -1)//道具
            {
				Base_item baseItem = DBManager.I.DBH.SelectFirstDB<Base_item>("base_item", "id=" + iid);
                LitJson.JsonData itemProperty = LitJson.JsonMapper.ToObject(baseItem.property);
                User_item currUserItem = DataPort.item.GetAllUserBag().Find(d => d.iid == iid);
                if (currUserItem != null)
                {
					// Crafting needs at least the required amount in the bag; having fewer than that
					// amount opens the acquire path.
					if (currUserItem.num < (int)currUserItem.BaseItem.propertyData["num"])
					{
						DataPort.tip.ViewGetWayTo(baseEquip.compose);
                		UIViewSwitcher.SetState(name, ViewState.Hide);
                        return;
					}
                    
					JsonData synthesisEquip = new JsonData();
                    synthesisEquip["iid"] = currUserItem.iid;
                    synthesisEquip["position"] = position;
					// On success, the server's addWards string is shown as an award list and the
					// view stays open.
					SocketController.api("Composite.SynthesisEquip", synthesisEquip, delegate(JsonData d)
					{
						DataPort.tip.ViewAwardList((string)d["addWards"]);
					}, true);
					return;
				}
            }
			DataPort.tip.ViewGetWayTo(baseEquip.compose);
			UIViewSwitcher.SetState(name, ViewState.Hide);
        }
    }
	
	void AddEquipEff()
	{
		// Passes the slot type read from the pipeline to the hero controller, when one exists.
		if (HeroEquipController.instance != null)
		{
			HeroEquipController.instance.SetEffEquip(type);
		}
	}
	
}
