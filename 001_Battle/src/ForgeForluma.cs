/*
 * Works out what decomposing the given items returns and writes it as comma-separated
 * "name:amount" pairs. The runtime type of the first entry picks the branch. For pets, only that
 * first pet counts, from its growth materials, skill levels and experience. For equipment, every
 * entry adds its level coin, refine coin, energy and stone. Any other type yields an empty string.
 * Experience-like leftovers are split greedily into item rows read from the local database, whose
 * JSON property holds the value of one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

//装备计算公司
//返回金币（部分）
//返回水晶（全部）
//返回精炼消耗灰尘（部分）
public class ForgeForluma
{
	public static string DecompRemider( List<CommonCellData> data)
	{
		int _Token = 0; //武将碎片
		int _Stone = 0; //精英怪分解石头
		int _Glod = 0;  //金币
		string _Reamider = string.Empty; 
		float _Exp = 0;
		//欧皇类型 宠物
		_Stone = 0;
		// Only data[0] is read in this branch, and an empty list throws here.
		if (data[0].originData.GetType() == typeof(User_pet))
		{
			User_pet hero = data[0].originData as User_pet;

			//武将碎片
			_Exp = 0;
			// Walks growth steps 1 through grow. Each step's material text is a comma list of
			// "key:amount" entries, summed by key into gold, pf or hero stone.
			for (int i = 1; i <= hero.grow; i++)
			{
				Base_grow bHero = DataPort.pet.ListBaseGrow.Find(d => d.grow == i);
				if (!String.IsNullOrEmpty(bHero.material))
				{
					string[] temp = bHero.material.ToArray(',', true, true);
					foreach (string t in temp)
					{
						if (t.Contains("gold"))
						{
							_Glod += int.Parse(t.ToArray(':', true, true)[1]);
						}
						else if (t.Contains("pf"))
						{
							_Token += int.Parse(t.ToArray(':', true, true)[1]);
						}
						else if (t.Contains("i_" + BaseIDSet.ITEM_HERO_STONE))
						{
							_Stone += int.Parse(t.ToArray(':', true, true)[1]);
						}
					}
				}
			}
			//技能的经验药水
			for (int i = 0; i < hero.Skills.Count; i++)
			{
				User_skill uSkill = hero.Skills[i];
				Base_skill_open bSkillOpen = DataPort.pet.ListBaseSkillOpen.Find(d => d.sort == uSkill.BSkill.sort && d.type == 1);
				// Geometric sum of the skill's base cost over its levels. For example, num 10 at
				// lv 2 gives 10*(1-1.69)/(-0.3) = 23, which is 10 + 13.
				int num = (int)(bSkillOpen.num * (1 - Mathf.Pow(1.3f, uSkill.lv)) / (1 - 1.3f));
				_Exp += num;
			}
			_Glod =  (int) (_Exp * 0.8f);
			_Token = (int) (_Token * 0.8f);
			_Stone = (int) (_Stone * 1f);
			Base_item token = DataPort.item.ListBaseItem.Find(d=>d.id == BaseIDSet.ITEM_HERO_STONE);
			_Reamider = (_Glod > 0 ? "gold:" + _Glod + ", " : string.Empty)
					  + (_Token > 0 ? "pf_" + hero.pid + ":" + _Token + ", " : string.Empty)
					  + (_Stone > 0 ? LanguageKit.GetLabel(token.name) + ":" + _Stone + ", " : string.Empty);


			// 75% of the pet's current plus accumulated level experience is returned as potions.
			long _Expsum = (int)((hero.exp + DataPort.pet.GetAchieveLvExp(hero.lv, hero.IsRole()))* 0.75f);

			// The rows come back by id descending, so the greedy split below tries the highest id
			// first.
			List<Base_item> bi_evolving = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + StringExtensions.ToString(BaseIDSet.ITEM_EXP_BOTTLE, ",") + ")", "`id` DESC");
			Dictionary<string, int> _DicExpo = new Dictionary<string, int>();
			//如果总经验值还大于0，遍历详细列表，计算可得的经验药剂信息数
			for (int i = 0; i < bi_evolving.Count; i++)
			{
				if (!string.IsNullOrEmpty(bi_evolving[i].property))
				{
					JsonData pro = JsonMapper.ToObject(bi_evolving[i].property);
					if (pro.Keys.Contains("pexp"))
					{
						var expValue = (int)pro["pexp"];
						// Greedy split. For example, 250 experience with a potion worth 100 gives
						// 2 potions and leaves 50 for the next row.
						var num = Convert.ToInt32(_Expsum / expValue);
						_Expsum -= num * expValue;
						if (num > 0)
						{
							_DicExpo.Add("i_" + bi_evolving[i].id, num);
						}
					}
				}
			}
		


			string _ExpRe = string.Empty;
			foreach (string s in _DicExpo.Keys)
			{
				_ExpRe += LanguageKit.GetLabel(s) + ":" + _DicExpo[s] + ", ";
			}
			_Reamider += _ExpRe;
			if (_Reamider.Length > 0)
			{
				// Drops the trailing ", " left by the last pair.
				_Reamider = _Reamider.Remove(_Reamider.Length - 2);
			}
		}
		//装备
		else if (data[0].originData.GetType() == typeof(User_equip))
		{
			Dictionary<string, int> _desireExp = new Dictionary<string, int>();       //期望得到的精炼粉 传输给界面的Map
			foreach (CommonCellData cCell in data)
			{
				float tempCoin = 0;
				int tempCrystal = 0;
				User_equip uEquip = cCell.originData as User_equip;
				Base_equip_lv bEquipLv = uEquip.BaseEquipLv;
				int lv = uEquip.lv - 1;
				// Geometric sum of coin over lv-1 terms. For example, coin 10, coe 2, level 3
				// gives 10*(1-4)/(1-2) = 30, which is 10 + 20.
				tempCoin += (float)bEquipLv.coin * (1 - Mathf.Pow(bEquipLv.coe, lv)) / (1 - bEquipLv.coe);

				tempCrystal = uEquip.energy;

				// Above rank 0, adds the coin of every refine row below the current rank. Rows
				// match by quality or by type depending on the version's equip mode; other modes
				// add nothing.
				if (uEquip.rank > 0)
				{
					Base_equip_refine bEquipRefine = null;
					List<Base_equip_refine> listBaseRefine = null;
					switch (VersionInit.Instance.versionVo.equipType)
					{
						case VersionEnum.EquipType.Division:             //分类模式
							listBaseRefine = DataPort.equip.ListBaseEquipRefine.FindAll(d => (d.rank <= (uEquip.rank - 1) && d.quality == uEquip.BaseEquip.quality));
							break;
						case VersionEnum.EquipType.Position:             //位置模式
							listBaseRefine = DataPort.equip.ListBaseEquipRefine.FindAll(d => (d.rank <= (uEquip.rank - 1) && d.type == uEquip.BaseEquip.type));
							break;
						default:
							break;
					}
					if (listBaseRefine != null)
					{
						listBaseRefine.ForEach(d =>
						{
							tempCoin += d.coin;
						});
					}

					if (bEquipRefine != null)
					{
						tempCrystal += bEquipRefine.exp2;
					}
				}
				// Each item keeps 75% of its energy, truncated; for example, 10 becomes 7. The
				// split is done per item, so each item's remainder is lost.
				tempCrystal = (int)(tempCrystal * 0.75f);
				List<Base_item> _temp = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + StringExtensions.ToString(BaseIDSet.ITEM_EQUIP_REFINE_DUST, ",") + ")", "`id` DESC");

				for (int i = 0; i < _temp.Count; i++)
				{
					if (!string.IsNullOrEmpty(_temp[i].property))
					{
						JsonData pro = JsonMapper.ToObject(_temp[i].property);
						if (pro.Keys.Contains("exp"))
						{
							int expValue = (int)pro["exp"];
							int num = Convert.ToInt32(tempCrystal / expValue);
							// A remainder smaller than the last dust value is dropped. Counts for
							// the same dust id add up across items.
							tempCrystal -= num * expValue;
							if (num > 0)
							{
								string key = "i_" + _temp[i].id;
								if (!_desireExp.ContainsKey(key))
								{
									_desireExp.Add(key, num);
								}
								else
								{
									_desireExp[key] += num;
								}
							}
						}
					}
				}

				_Exp += tempCoin;
				_Stone += bEquipLv.stone;
			}


			// Gold is 75% of the summed coin of all items, truncated.
			_Glod = (int)(_Exp * 0.75f);
			_Reamider = _Glod > 0 ? "gold:" + _Glod + ", " : string.Empty;

			// The stone total is always written, even when it is 0.
			_Reamider += "cristal:" + _Stone + ", ";
			string _ExpRe = string.Empty;
			foreach (string s in _desireExp.Keys)
			{
				_ExpRe += LanguageKit.GetLabel(s) + ":" + _desireExp[s] + ", ";
			}
			_Reamider += _ExpRe;
			if (_Reamider.Length > 0)
			{
				_Reamider = _Reamider.Remove(_Reamider.Length - 2);
			}

		}
		return _Reamider;
	}
}
