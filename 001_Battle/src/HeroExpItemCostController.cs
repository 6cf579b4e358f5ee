/*
 * Shows the cost of one level-up for a career: UpdateUI splits that career's cost string into gold
 * text and an item cell, and the button hands Data back through OnClickLvUpAct.
 */
using UnityEngine;
using Weak;
using TMPro;
using UnityEngine.UI;
using System;

public class HeroExpItemCostVo
{
	public Base_exp exp;
	public int career;
}


public class HeroExpItemCostController : UIDataController<HeroExpItemCostVo>
{
	[SerializeField] private HeroUpExpCell cell_cost;
	[SerializeField] private LanguageLabel txt_cost;
    [SerializeField] private Button btn_upgrade;
    [SerializeField] private TextMeshProUGUI txt_add;
    public Action<HeroExpItemCostVo> OnClickLvUpAct;

	public override void UpdateUI()
	{
		base.UpdateUI();

		// i_1:10000_gold
		string[] arr = Data.exp.Cost[Data.career].ToArray(',');

		// Entries containing gold set the text from the part after the colon; entries containing
		// i_ go to the item cell.
		for (int i = 0; i < arr.Length; i++)
		{
			if (arr[i].Contains("gold"))
			{
				txt_cost.text = Func.Obj2StringNumber(arr[i].ToArray(':')[1]);
			}
			else if (arr[i].Contains("i_"))
			{
				SetCostCell(arr[i]);
			}
		}

        // Sorts the shared ListBaseExp in place by level, then shows one below the first level
        // with a real cost, e.g. first costed level 30 shows 29.
        DataPort.pet.ListBaseExp.Sort((x, y) => x.lv.CompareTo(y.lv));
        int level = DataPort.pet.ListBaseExp.Find(d => d.cost != "0|0|0|0").lv;
        txt_add.text=Language.Get(264, new string[] { (level-1).ToString() });
    }


	void SetCostCell(string v)
	{
		HeroUpExpCellVo vo = new HeroUpExpCellVo();
		vo.cost = v;
		cell_cost.Data = vo;
	}

	public void OnClickLvUp()
	{
		if (OnClickLvUpAct != null)
		{
			OnClickLvUpAct(Data);
		}
	}

	void OnDestroy()
	{
		OnClickLvUpAct = null;
	}


}
