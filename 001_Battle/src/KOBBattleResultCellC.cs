/*
 * Fills one battle group row with up to two teams, each with a pet list and a record line. The
 * team count picks the layout: zero shows only a placeholder text, one fills the left side, and
 * two fill both sides. GetPetStr turns the pet ids into the comma-joined "p_id:0" string that
 * CellItemList.setData takes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class KOBBattleResultCellC : MonoBehaviour
{
	#region Private Property
	[SerializeField]
	CellItemList[] cellHeroLis;

	[SerializeField]
	LanguageLabel[] txtInfo;

	[SerializeField]
	LanguageLabel[] txtSocre;

	#endregion
	#region Private Property
	List<FSTeamVo> listdata;
	int numMax = 2;
	#endregion
	public void SetContent(List<FSTeamVo> _listdata, int _index)
	{
		listdata = _listdata;
		int num = _listdata.Count;
		txtInfo[0].text = Language.Get(54019, new string[] { (_index + 1).ToString() });
		txtInfo[1].text = Language.Get(54020, new string[] { (_index + 1).ToString() });


		// With no teams, the left score shows text 54021 and both info labels are cleared.
		if (num == 0)
		{
			txtSocre[0].text = Language.Get(54021);
			txtSocre[1].text = string.Empty;
			txtInfo[0].text = string.Empty;
			txtInfo[1].text = string.Empty;
		}
		else if (num == 1)
		{
			txtSocre[1].text = string.Empty;
			txtInfo[1].text = string.Empty;

			if (listdata[0].pets.Count > 0)
			{
				// A win value of -1 picks text 54022 and other values pick 54023; a team with no
				// pets always uses 54022.
				if (listdata[0].win == -1)
				{
					txtSocre[0].text = Language.Get(54022, new string[] { listdata[0].record.ToString() });
				}
				else
				{
					txtSocre[0].text = Language.Get(54023, new string[] { listdata[0].record.ToString() });
				}

				cellHeroLis[0].setData(GetPetStr(listdata[0].pets));
				cellHeroLis[0].CreatedStopSroll();
			}
			else
			{
				txtSocre[0].text = Language.Get(54022, new string[] { listdata[0].record.ToString() });
			}
		}
		else
		{
			cellHeroLis[0].setData(GetPetStr(listdata[0].pets));
			cellHeroLis[1].setData(GetPetStr(listdata[1].pets));
			cellHeroLis[0].CreatedStopSroll();
			cellHeroLis[1].CreatedStopSroll();
			txtSocre[0].text = Language.Get(54023, new string[] { listdata[0].record.ToString() });
			txtSocre[1].text = Language.Get(54023, new string[] { listdata[1].record.ToString() });
		}

	}

	private string GetPetStr(List<int> pets)
	{
		int j = 0, n = pets.Count;
		string str = string.Empty;
		for (j = 0; j < n; j++)
		{
			if (pets[j] != 0)
			{
				// Zero ids are skipped, so pets {12, 0, 7} give "p_12:0,p_7:0" and a list of only
				// zeros gives an empty string.
				str = (str == string.Empty) ? "p_" + (pets[j]) + ":0" : str + ",p_" + (pets[j]) + ":0";
			}
		}

		return str;
	}
}
