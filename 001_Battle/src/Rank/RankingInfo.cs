/*
 * Shows a player's name, level and power with one slot per pet; unused slots are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Rank
{
	//排名信息
	public class RankingInfo : MonoBehaviour {

		//组件列表
		[SerializeField] protected List<RankingInfoRole> listItems;
		//展示名字、等级、战力
		[SerializeField] protected Text txtName, txtLv, txtData;

		public virtual void SetData (RankingVo data, List<User_pet> pets) {
			this.txtName.text = data.name;
			this.txtLv.text = Language.Get("Lv") + data.lv.ToString();
			this.txtData.text = Language.Get("scientific_combat") + data.data;

			//展示组件与信息
			int i = 0;
			int z = pets.Count;
			for (; i < z; i++)
			{
				listItems[i].gameObject.SetActive (true);
				listItems[i].Data = pets[i];
			}
			z = listItems.Count;
			for (; i < z; i++)
			{
				listItems[i].gameObject.SetActive (false);
			}
		}

		public void OnClick()
		{
			
		}

		public virtual void onClickClose(){
			
		}
	}
}
