/*
 * Previews a ride or dress item for the player's own character. Data["data"] is wrapped in a
 * CommonCellData with its count hidden and shown in a CommonCell under trans_icon; the cell is
 * created once and reused on later updates. The runtime type of originData selects the texts, the
 * property panel and, for rides only, a skill preview. The role model then loads, and
 * LoadModelComplete either mounts the ride, moving the model to layer 12 afterwards, or puts on
 * the dress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipDrawInfoController : UIViewController<Dictionary<string, object>> {

	[SerializeField]
	private HeroModel modelHero;
	[SerializeField]
	private Transform trans_icon;
	[SerializeField]
	private Text txt_title;
	[SerializeField]
	private Text txt_info;
	[SerializeField]
	private HeroSkillIcon heroSkillIcon;
	[SerializeField]
	private Text txt_skillInfo;
	[SerializeField]
	private TipProperty tipProperty;
	CommonCell cell;
	[SerializeField]
	private GameObject objSkillPanel;
	[SerializeField]
	private RectOverlay rectOverly;
	CommonCellData commonCellData;

	void Start () {
		
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		
		// The cell data is rebuilt on every UpdateUI, so LoadModelComplete always sees the item
		// from the latest update.
		commonCellData = new CommonCellData (Data["data"]);
		commonCellData.hideNum = true;

		TipPropertyVo vo = new TipPropertyVo ();
		if (cell == null) {
			cell = CommonCell.Create (trans_icon,commonCellData);
		} else {
			cell.Data = commonCellData;
		}
		// The pointer handlers are replaced with empty lambdas, so touching the icon does nothing
		// in this view.
		cell.onPointerDown = (c) => {
		};

		cell.onPointerUp = (c) => {
		};

		cell.onPointerExit = (c) => {
		};

		cell.onPointerClick = (c) => {
		};


		if (commonCellData.originData is Base_ride) {
			// Rides load the model as spine and turn on the overlay and skill panel, while dresses
			// use the normal load type and hide the skill panel.
			modelHero.loadType = HeroLoadType.spine;
			rectOverly.enabled = true;
			objSkillPanel.SetActive (true);
			Base_ride br = (Base_ride)commonCellData.originData;
			txt_title.text = br.name;
			txt_info.text = br.info;

			// The skill preview is a User_skill built from the ride's skillId and the current
			// player's roleId; its Info text fills the skill description.
			User_skill skill = new User_skill (1, DataPort.user.data.roleId, br.skillId, 5);
			heroSkillIcon.UserSkill = skill;
			txt_skillInfo.text = skill.Info;

			Property p = new Property ();
			p.InitValueFromJson (br.property);
			vo.propData = p;
			// Rides limit the property list to these six fields; the dress branch sets no
			// propertyfield and leaves whatever TipPropertyVo holds by default.
			vo.propertyfield = new PropertyField[] { PropertyField.Hp, PropertyField.Attack, PropertyField.PDef, PropertyField.MDef, PropertyField.CritDamageRate, PropertyField.CritReductionRate };
			tipProperty.Data = vo;
		}else if (commonCellData.originData is Base_dress) {
			modelHero.loadType = HeroLoadType.normal;
			objSkillPanel.SetActive (false);
			Base_dress br = (Base_dress)commonCellData.originData;
			txt_title.text = br.name;
			txt_info.text = br.info;

			Property p = new Property ();
			p.InitValueFromJson (br.property);
			vo.propData = p;
			tipProperty.Data = vo;
		}

		// The callback is set before Data is assigned, so it is already in place if assigning Data
		// starts the model load.
		modelHero.onLoadModelComplete = LoadModelComplete;
		modelHero.Data = DataPort.user.Role;
	}

	void LoadModelComplete (HeroModel hm) {
		// The type is tested again because this runs when the model has finished loading, not
		// inside UpdateUI.
		if (commonCellData.originData is Base_ride ) {
			Base_ride br = (Base_ride)commonCellData.originData;
			modelHero.SetRideByBaseRide (br,()=>{ 
				Func.SetGameObjectLayer (modelHero.gameObject,12);
			});
		}else if (commonCellData.originData is Base_dress ) {
			Base_dress br = (Base_dress)commonCellData.originData;
			modelHero.SetDress (br);
		}
	}

	public void OnClickClose(){
		MainController.CloseUI("TipDrawInfo");	
	}

	void OnDestroy () {
		if (cell != null) {
			cell.Clear ();
		}
		if (commonCellData != null) {
			commonCellData = null;
		}
	}
}
