/*
 * Draws one team row in the formation list and handles its button. SetContent stores the team,
 * index, refresh callback and view type, and clears the cached pet list. A locked team (open 0)
 * hides its pets and button and shows the unlock count. A team whose hurt is not -1 hides the
 * button and shows its damage. OnClickFormation has two paths. For type 0 it opens the Formation
 * view with this team's pets padded to the slot count and the owned pets no ready team uses, and
 * it runs the callback when that view hides. For other types it starts a battle with this team's
 * pets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class KOBFormationInfoCell : MonoBehaviour
{
	#region Private Property
	[SerializeField]
	LanguageLabel txtTitle;

	[SerializeField]
	LanguageLabel txtFight;

	[SerializeField]
	LanguageLabel txtInfo;

	[SerializeField]
	LanguageLabel txtBtnFormation;

	[SerializeField]
	CellItemList cellItemList;

	[SerializeField]
	Button btnForamtion; // 调整按钮
	#endregion

	#region Private Property
	FSTeamVo fsTeamVo;
	int index;

	Action formationCallBack;

	KOBFormationInfoData kobFormationInfoData;

	List<User_pet> listUserPet;
	#endregion

	#region MonoBehaviour Lifecycle
	#endregion

	#region Public Function
	public void SetContent(FSTeamVo _fsTeamVo, int _index, Action _formationCallBack, KOBFormationInfoData _kobFormationInfoData)
	{
		fsTeamVo = _fsTeamVo;
		index = _index;
		formationCallBack = _formationCallBack;
		kobFormationInfoData = _kobFormationInfoData;
		// Cleared so that OnClickFormation rebuilds the pet list for the newly assigned team.
		listUserPet = null;

		txtTitle.text = Language.Get(54029, new string[] { (_index + 1).ToString() });
		txtFight.text = string.Empty;
		btnForamtion.gameObject.SetActive(true);
		cellItemList.gameObject.SetActive(true);
		cellItemList.setData(GetPetStr());
		txtInfo.text = string.Empty;

		if (fsTeamVo.open == 0)
		{
			txtInfo.text = Language.Get(54028, new string[] { fsTeamVo.openNum.ToString() });
			cellItemList.gameObject.SetActive(false);
			txtFight.text = string.Empty;
			btnForamtion.gameObject.SetActive(false);
		}

		// This runs after the lock check, so it can set txtFight but never shows the button again.
		if (fsTeamVo.hurt != -1)
		{
			btnForamtion.gameObject.SetActive(false);
			txtFight.text = Language.Get(54027, new string[] { Func.NumAddUintComm(fsTeamVo.hurt) });
		}

		if (kobFormationInfoData.type == 0)
		{
			txtBtnFormation.text = Language.Get(6);
		}
		else
		{
			txtBtnFormation.text = Language.Get(31);
		}

		cellItemList.CreatedStopSroll();
	}

	private string GetPetStr()
	{
		int i = 0, n = fsTeamVo.pets.Count;
		string str = string.Empty;
		for (i = 0; i < n; i++)
		{
			if (fsTeamVo.pets[i] != 0)
			{
				str = (str == string.Empty) ? "p_" + (fsTeamVo.pets[i]) + ":0" : str + ",p_" + (fsTeamVo.pets[i]) + ":0";
			}
		}

		return str;
	}
	#endregion

	#region Private Function
	private List<string> GetForamtion()
	{
		int i = 0, n = fsTeamVo.pets.Count;
		// 布阵数量
		int formationNum = 5;
		// The slot count comes from the version setting: 3 or 5, and 5 when neither matches. For
		// example, pets {3, 8} with 5 slots give "3","8","0","0","0", and pets beyond the slot
		// count are left out.
		if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.HavingThreeFormation)
		{
			formationNum = 3;
		}
		else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.HavingFiveFormation)
		{
			formationNum = 5;
		}

		List<string> listStrPet = new List<string>();
		for (i = 0; i < formationNum; i++)
		{
			if (i < n)
			{
				listStrPet.Add(fsTeamVo.pets[i].ToString());
			}
			else
			{
				listStrPet.Add("0");
			}
		}

		return listStrPet;
	}

	public void OnClickFormation()
	{
		if (kobFormationInfoData.type == 0)
		{
			List<string> listStrPet = GetForamtion();
			ForamtionData _data = new ForamtionData();
			_data.curFormationType = FormationType.KINGOFBATTLE;
			_data.kobFormationData = new KOBFormationData();
			// Team numbers sent on are 1-based, so index 0 becomes team 1.
			_data.kobFormationData.curTeam = index + 1;
			_data.kobFormationData.strPet = listStrPet.ToArray();

			// Collects every pet id placed in any ready team, this one included.
			List<string> listCanUsePid = new List<string>();
			int i = 0, n = DataPort.kingOfBattle.KOBReadyData.myTeam.Count;
			for (i = 0; i < n; i++)
			{
				int j = 0, m = DataPort.kingOfBattle.KOBReadyData.myTeam[i].pets.Count;
				for (j = 0; j < m; j++)
				{
					listCanUsePid.Add(DataPort.kingOfBattle.KOBReadyData.myTeam[i].pets[j].ToString());
				}
			}

			List<User_pet> listUserPetG = new List<User_pet>();
			List<User_pet> listAllUserPet = DataPort.pet.GetAllUserPet();
			for (i = 0; i < listAllUserPet.Count; i++)
			{
				// listUserPetG keeps only owned pets whose id is absent from that set.
				if (listCanUsePid.IndexOf(listAllUserPet[i].pid.ToString()) == -1)
				{
					listUserPetG.Add(listAllUserPet[i]);
				}
			}

			_data.kobFormationData.listUserPetG = listUserPetG;

			UIViewSwitcher.LoadToState(MainController.ContainerNormal.transform, "Formation", ViewState.Show, _data,true, false, false, o =>
			{
				UIView uiView = o.GetComponent<UIView>();
				// The listener runs FormatCB when the Formation view enters its Hide state, and
				// FormatCB calls back into KOBFormationInfo.SetContent to redraw the list.
				uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(FormatCB);
			});
		}
		else
		{
			// The pet list is built once per team and then reused on later clicks until
			// SetContent assigns a new team.
			if (listUserPet == null)
			{
				listUserPet = new List<User_pet>();
				int i = 0, n = fsTeamVo.pets.Count;
				for (i = 0; i < n; i++)
				{
					// Ids for which GetUserPetPID returns null are dropped from the battle list.
					User_pet userPet = DataPort.pet.GetUserPetPID(fsTeamVo.pets[i]);
					if (userPet != null)
					{
						listUserPet.Add(userPet);
					}
				}
			}

			// With no usable pets, the tip is shown and no battle starts.
			if (listUserPet.Count <= 0)
			{
				DataPort.tip.ViewSys("未布阵英雄");
				return;
			}

			// The equipped ride is looked up by the 1-based team number; when there is none, 0 is
			// sent.
			User_ride ride = DataPort.ride.GetEquipedUserRide(FormationType.KINGOFBATTLE, (index + 1));
			// The fight data is the base_fight row whose id equals the qualifying fid.
			GameInfo.LoadBattleScene(new FightStartKing(listUserPet, ride == null ? 0 : ride.rid)
			{
				IsPvp = false,
				fightData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + DataPort.kingOfBattle.KOBQualifyingData.fid),
				tid = (index + 1)
			});
		}
	}
	private void FormatCB()
	{
		if (formationCallBack != null)
		{
			formationCallBack();
		}
	}
	#endregion

	#region Protected And Public
	void OnDestroy()
	{

	}
	#endregion
}
