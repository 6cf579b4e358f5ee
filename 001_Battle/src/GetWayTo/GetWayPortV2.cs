/*
 * Builds an index from reward keys such as "i_101" to the ways a player can obtain them, then
 * jumps the UI to a chosen way. Load runs once per instance: it reads shop award lists from the
 * passed JSON, then database tables and item lists. Each award string goes through LoadData, which
 * splits it into entries, derives a key and calls SetVo to record a GetWayToVo under that key and
 * way type. Query methods read the index afterwards, and GetData also sets isOpen on stored Copy
 * vos. ToSys and ToSysCB switch on a vo's gotoType to a jump helper; when the jump goes ahead,
 * ToSysCB then closes many panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using M;
using DB;
using UnityEngine;
using GetWayTo;
using LitJson;

namespace GetWayTo
{
	public class GetWayPortV2 : IPort
	{
		/// <summary>
		/// The index holds award key, then way type, then a list of vos. A way's list stays null
		/// when it was registered only through the LoadData overload without a vo. For example,
		/// LoadData("e_5", CardEquip) leaves data["e_5"][CardEquip] == null, and IsHaveWay("e_5")
		/// is still true.
		/// </summary>
		public  Dictionary<string, Dictionary<GoToType, List<GetWayToVo>>> data = new Dictionary<string, Dictionary<GoToType, List<GetWayToVo>>>();

		/// <summary>
		/// Guard so Load fills the index only on its first call; every later call returns at once,
		/// even when it gets different JSON.
		/// </summary>
		private bool isFirstIn = true;

		public GetWayPortV2()
		{

		}

		/// <summary>
		/// Creates the key's inner dictionary and the way entry on demand, so registering a key
		/// never needs a vo. Duplicates are dropped and the first vo wins. In a Copy list, a vo is
		/// dropped when one with the same copyID is already stored. In any other list, a vo is
		/// dropped when one with the same gotoType is already stored, so that list keeps at most
		/// one vo per gotoType.
		/// </summary>
		private void SetVo(string key, GoToType way, GetWayToVo vo)
		{
			if (!data.ContainsKey(key))
			{
				data.Add(key, new Dictionary<GoToType, List<GetWayToVo>>());
			}
			Dictionary<GoToType, List<GetWayToVo>> value = data[key];
			if (!value.ContainsKey(way))
			{
				// The way is recorded with a null list so the key and way exist even when vo is
				// null; the list is only created when the first real vo arrives.
				value.Add(way, null);
			}
			if (vo != null)
			{
				List<GetWayToVo> curList;
				if (value[way] == null)
				{
					curList = new List<GetWayToVo>();
					value[way] = curList;
				}
				else
				{
					curList = value[way];
					// Copy lists are keyed by copyID, so several copies that drop the same award
					// each keep their own vo under one key.
					if (way == GoToType.Copy)
					{
						for (int i = 0; i < curList.Count; i++)
						{
							if (curList[i].copyID == vo.copyID)
							{
								return;
							}
						}
					}
					else
					{
						// Non-Copy ways compare gotoType, not identity. For example, two VIP rows
						// that both award i_100 leave only the vo from the VIP row loaded first.
						int index =  curList.FindIndex(item =>item.gotoType== vo.gotoType);
						if (index != -1)
						{
							return;
						}
					}
				}
				curList.Add(vo);
			}
		}

		/// <summary>
		/// Registers the keys in awards under way without a vo, so only key and way presence are
		/// recorded.
		/// </summary>
		private void LoadData(string awards, GoToType way)
		{
			LoadData(awards, way, null);
		}

		/// <summary>
		/// Awards is a comma-separated list whose entries start with "key:". The key is split on
		/// '_' and SetVo gets prefix_id. For example, "i_101:5,e_7:1" registers "i_101" and "e_7".
		/// A null or empty string registers nothing.
		/// </summary>
		private void LoadData(string awards, GoToType way, GetWayToVo vo)
		{
			if (awards == null || awards.Equals(string.Empty))
			{
				return;
			}
			string[] items = awards.Split(',');
			for (int i = 0, l = items.Length; i < l; i++)
			{
				// Only the text before the first ':' is used. Everything after it is ignored here.
				string[] str = items[i].Split(':');
				object tmpData = ItemData.award2Data(str[0]);
				if (tmpData != null)
				{
					// The comparison is against the exact runtime type, so the isNoWay property is
					// only checked on objects whose type is exactly Base_item.
					if (tmpData.GetType() == typeof(Base_item))
					{
						Base_item tmpBaseItem = tmpData as Base_item;
						IDictionary propertyData = tmpBaseItem.propertyData;
						// Items whose property data contains isNoWay get no way entry at all,
						// whatever the way.
						if (propertyData.Contains("isNoWay"))
						{
							continue;
						}
					}
				}
				// A key with more than two parts is cut to its first two. For example, "p_12_3"
				// registers "p_12".
				string[] array = str[0].Split(new char[]
			    {
				    '_'
			    });
				// The "ep" branch and the general multi-part branch build the same prefix_id key.
				if (array[0].Equals("ep"))
				{
					SetVo(array[0] + "_" + array[1], way, vo);
				}
				else if (array.Length > 1)
				{
					SetVo(array[0] + "_" + array[1], way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("pf"))
				{
					SetVo(array[0] + "_" + DataPort.pet.GetRoleMain().BasePet.id, way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("food"))
				{
					SetVo("i_" + BaseIDSet.ITEM_FOOD, way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("gift"))
				{
					SetVo("i_" + BaseIDSet.ITEM_GIFT, way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("glabadge"))
				{
					SetVo("i_" + BaseIDSet.ITEM_GLABADGE, way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("cbadge"))
				{
					SetVo("i_" + BaseIDSet.ITEM_CBADGE, way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("ebadge"))
				{
					SetVo("i_" + BaseIDSet.ITEM_EBADGE, way, vo);
				}
				else if (array.Length == 1 && array[0].Equals("fsCoin"))
				{
					SetVo("i_" + BaseIDSet.ITEM_FSCOIN, way, vo);
				}
			}
		}

		/// <summary>
		/// Shop award lists come from JSON and every other source comes from the database or loaded
		/// item lists. LoadItemData runs last, so in any non-Copy list a quick_get vo is dropped
		/// when a vo with the same gotoType is already stored under that key.
		/// </summary>
		public void Load(JsonData d)
		{
			if (!this.isFirstIn)
			{
				return;
			}
			this.isFirstIn = false;
			// way_shop is optional here, and LoadShopData also skips a null node.
			if (d.Keys.Contains("way_shop"))
			{
				this.LoadShopData(d["way_shop"]);
			}

			// The same way_ladder node feeds LadderShop vos when shopType is Close and ShopFighter
			// vos when it is Opend. The challenger, explorer and king shops load only in the Opend
			// case.
			switch (VersionInit.Instance.versionVo.shopType)
			{
				case VersionEnum.ShopType.Close:
				{
					LoadPkData(d["way_ladder"]);
				}
					break;
				case VersionEnum.ShopType.Opend:
				{
					if (d.Keys.Contains("way_ladder"))
					{
						this.LoadFighterShop(d["way_ladder"]);
					}
					if (d.Keys.Contains("way_challenger"))
					{
						this.LoadChallengerShop(d["way_challenger"]);
					}
					if (d.Keys.Contains("way_explorer"))
					{
						this.LoadExplorerShop(d["way_explorer"]);
					}
					if (d.Keys.Contains("way_fs"))
					{
						this.LoadKingShop(d["way_fs"]);
					}
				}
					break;
			}

			// way_guild is read whatever the shop type.
			this.LoadGuildShop(d["way_guild"]);

			this.LoadVipData();
			// LoadCardData runs before LoadDespairData. The equip-pet keys it registers under
			// Despair with a null list later receive Despair vos, because SetVo creates the list
			// when the first vo arrives.
			this.LoadCopyData();
			this.LoadCardData();
			this.LoadTowerData();
			this.addMaid();
			this.addCopyActiv();
			this.addGulf();
			this.addMonster();
			this.LoadGuildFightData();
			this.LoadWorldBossData();
			this.LoadDespairData();
			this.LoadKingData();

			// Quick-get ways are only merged in when this version flag is Opend.
			switch (VersionInit.Instance.versionVo.quickGetVersion)
			{
				case VersionEnum.QuickGetVersion.Close:
				{
					break;
				}
				case VersionEnum.QuickGetVersion.Opend:
				{
					this.LoadItemData();
				}
					break;
			}
		}
		
		/// <summary>
		/// Only items with a non-empty quick_get are considered. Each WayToData's id is parsed as
		/// an award string and filed under its goType with its own vo.
		/// </summary>
		private void LoadItemData()
		{
			List<Base_item> baseItms = DataPort.item.ListBaseItem.FindAll(d =>
			{
				return !string.IsNullOrEmpty(d.quick_get);
			});
			foreach (Base_item bi in baseItms)
			{
				List<WayToData> wayDatas = GetWayTool.GetWayData(bi);
				if (wayDatas != null)
				{
					foreach (WayToData wd in wayDatas)
					{
						LoadData(wd.id, wd.goType,wd.vo);
					}
				}
			}
		}

		private void LoadKingData()
		{
		}

		/// <summary>
		/// One vo is built per JSON row, all with the same localized name. SetVo keeps only the
		/// first vo per key and way, so a key sold in several rows ends with a single ShopFighter
		/// vo.
		/// </summary>
		private void LoadFighterShop(JsonData d)
		{
			for (int i = 0; i < d.Count; i++)
			{
				// A copyID of -1 marks a vo that points at no specific copy. jumpCopy also treats
				// -1 that way.
				var cellVo = new GetWayToVo(GoToType.ShopFighter, -1);
				cellVo.name = Language.Get(275, null, '#');
				LoadData(d[i]["award"].ToString(), GoToType.ShopFighter, cellVo);
			}
		}

		private void LoadKingShop(JsonData d)
		{
			for (int i = 0; i < d.Count; i++)
			{
				var cellVo = new GetWayToVo(GoToType.ShopKing, -1);
				cellVo.name = Language.Get(54014, null, '#');
				LoadData(d[i]["award"].ToString(), GoToType.ShopKing, cellVo);
			}
		}

		private void LoadExplorerShop(JsonData d)
		{
			for (int i = 0; i < d.Count; i++)
			{
				var cellVo = new GetWayToVo(GoToType.ShopExplorer, -1);
				cellVo.name = Language.Get(277, null, '#');
				LoadData(d[i]["award"].ToString(), GoToType.ShopExplorer, cellVo);
			}
		}

		private void LoadChallengerShop(JsonData d)
		{
			for (int i = 0; i < d.Count; i++)
			{
				var cellVo = new GetWayToVo(GoToType.ShopChallenger, -1);
				cellVo.name = Language.Get(11046, null, '#');
				LoadData(d[i]["award"].ToString(), GoToType.ShopChallenger, cellVo);
			}
		}

		private void LoadDespairData()
		{
			// Every despair row builds its own vo with the same name, and only awardShow is
			// indexed.
			List<Base_copyactivity_despair> baseList = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_copyactivity_despair>("base_copyactivity_despair", "1", string.Empty);
			for (int i = 0; i < baseList.Count; i++)
			{
				var item = baseList[i];
				var cellVo = new GetWayToVo(GoToType.Despair, -1);
				cellVo.name = Language.Get(234, null, '#');
				LoadData(item.awardShow, GoToType.Despair, cellVo);
			}
		}

		private void addMonster()
		{
			GetWayToVo cellVo;
			List<Base_monster> baseList = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_monster>("base_monster", "1", string.Empty);
			for (int i = 0; i < baseList.Count; i++)
			{
				cellVo = new GetWayToVo(GoToType.Monster, -1);
				// The monster's chapter is stored in copyType, and jumptoMonster and
				// jumptoMonsterChange pass it on as the page to open.
				cellVo.copyType = baseList[i].chapter;
				cellVo.name = Language.Get(11040, null, '#');
				// Monsters are indexed under "mo_<id>", not under their drops.
				LoadData("mo_" + baseList[i].id, GoToType.Monster, cellVo);
			}
		}

		private void addGulf()
		{
			// One vo is shared by every chest row and by all three award columns, so every key
			// reached this way points to the same object.
			GetWayToVo cellVo = new GetWayToVo(GoToType.Gulf, -1);
			cellVo.name = Language.Get(11041, null, '#');
			List<Base_chest> baseList = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_chest>("base_chest", "1", string.Empty);
			for (int i = 0; i < baseList.Count; i++)
			{
				LoadData(baseList[i].saward, GoToType.Gulf, cellVo);
				LoadData(baseList[i].maward, GoToType.Gulf, cellVo);
				LoadData(baseList[i].monsterAward, GoToType.Gulf, cellVo);
			}
		}

		private void addMaid()
		{
			GetWayToVo cellVo = new GetWayToVo(GoToType.Maid, -1);
			cellVo.name = Language.Get(11042, null, '#');
			// Only the gift item is registered for the maid way.
			LoadData("i_" + BaseIDSet.ITEM_GIFT, GoToType.Maid, cellVo);
		}

		private void addCopyActiv()
		{
			List<Base_copyActivity> baseList = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_copyActivity>("base_copyActivity", "1", string.Empty);

			for (int i = 0, l = baseList.Count; i < l; i++)
			{
				// part values 1, 2, 4 and 5 map to Magic, Kill, Pig and Rune; rows with any other
				// part are skipped. The same numbers are the group numbers that the matching jump
				// helpers pass to GetUserCopyActivityShowGroup.
				if (baseList[i].part == 1)
				{
					GetWayToVo cellVo = new GetWayToVo(GoToType.Magic, -1);
					cellVo.name = Language.Get(11043, null, '#');
					LoadData(baseList[i].awardShow, GoToType.Magic, cellVo);
				}
				else if (baseList[i].part == 2)
				{
					GetWayToVo cellVo = new GetWayToVo(GoToType.Kill, -1);
					cellVo.name = Language.Get(11044, null, '#');
					LoadData(baseList[i].awardShow, GoToType.Kill, cellVo);
				}
				else if (baseList[i].part == 4)
				{
					GetWayToVo cellVo = new GetWayToVo(GoToType.Pig, -1);
					cellVo.name = Language.Get(11045, null, '#');
					LoadData(baseList[i].awardShow, GoToType.Pig, cellVo);
				}
				else if (baseList[i].part == 5)
				{
					GetWayToVo cellVo = new GetWayToVo(GoToType.Rune, -1);
					cellVo.name = Language.Get(208, null, '#');
					LoadData(baseList[i].awardShow, GoToType.Rune, cellVo);
				}
			}
		}


		/// <summary>
		/// True as soon as the key was registered, even when every way list under it is still null.
		/// </summary>
		public bool IsHaveWay(string key)
		{
			return GetData(key) != null;
		}

		/// <summary>
		/// Returns null for an unknown key. Otherwise it returns the live inner dictionary, so a
		/// caller's changes alter the index. Before returning, it marks each Copy vo open once
		/// DataPort.copy.GetSection finds its section. The flag is only ever set to true here.
		/// </summary>
		public Dictionary<GoToType, List<GetWayToVo>> GetData(string key)
		{
			if (!data.ContainsKey(key))
			{
				return null;
			}
			Dictionary<GoToType, List<GetWayToVo>> tmpDict = data[key];
			if (tmpDict.ContainsKey(GoToType.Copy))
			{
				List<GetWayToVo> tmpList = tmpDict[GoToType.Copy];
				for (int i = 0, l = tmpList.Count; i < l; i++)
				{
					if (!tmpList[i].isOpen)
					{
						if (DataPort.copy.GetSection(tmpList[i].copyID) != null)
						{
							tmpList[i].isOpen = true;
						}
					}
				}
			}
			return tmpDict;
		}

		/// <summary>
		/// True when at least one copy registered for the key has a user section whose openLv is at
		/// or below the user's level. Elite copies count only while the elite function is unlocked.
		/// Unlike GetData, this method leaves isOpen untouched. A missing key or no Copy way gives
		/// false.
		/// </summary>
		public bool GetDataOpenCopy(string key)
		{
			if (!data.ContainsKey(key))
			{
				return false;
			}
			Dictionary<GoToType, List<GetWayToVo>> tmpDict = data[key];
			if (tmpDict.ContainsKey(GoToType.Copy))
			{
				List<GetWayToVo> tmpList = tmpDict[GoToType.Copy];
				User_copy uc = null;

				for (int i = 0, l = tmpList.Count; i < l; i++)
				{
					// A copy without a user section is skipped.
					uc = DataPort.copy.GetSection(tmpList[i].copyID);

					if (uc != null)
					{
						if (uc.copyType == Base_copy.TYPE_ELITE)
						{
							if (!OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
							{
								continue;
							}
						}

						if (uc.baseData.openLv <= DataPort.user.data.lv)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Uses the same lookup and elite filter as GetDataOpenCopy, but returns true when any
		/// matching section has exactly 3 stars.
		/// </summary>
		public bool GetOpenCopy3Star(string key)
		{
			if (!data.ContainsKey(key))
			{
				return false;
			}
			Dictionary<GoToType, List<GetWayToVo>> tmpDict = data[key];
			if (tmpDict.ContainsKey(GoToType.Copy))
			{
				List<GetWayToVo> tmpList = tmpDict[GoToType.Copy];
				User_copy uc = null;

				for (int i = 0, l = tmpList.Count; i < l; i++)
				{
					uc = DataPort.copy.GetSection(tmpList[i].copyID);

					if (uc != null)
					{
						if (uc.copyType == Base_copy.TYPE_ELITE)
						{
							if (!OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
							{
								continue;
							}
						}

						if (uc.starNum == 3)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Every row is filed under Shop with the localized name from text 11046.
		/// </summary>
		private void LoadShopData(JsonData d)
		{
			if (d != null)
			{
				for (int i = 0; i < d.Count; i++)
				{
					var cellVo = new GetWayToVo(GoToType.Shop, -1);
					cellVo.name = Language.Get(11046, null, '#');
					LoadData(d[i]["award"].ToString(), GoToType.Shop, cellVo);
				}
			}
		}


		/// <summary>
		/// 加载 抽卡 数据
		/// </summary>
		public void LoadCardData()
		{
			// array for 通用卷
			List<Base_item> baseI = DataPort.item.ListBaseItem.FindAll(delegate(Base_item p)
			{
				// Items of type 3 are filed under CardEquip with no vo.
				return p.type == 3;
			});
			for (int i = 0, l = baseI.Count; i < l; i++)
			{
				LoadData("i_" + baseI[i].id, GoToType.CardEquip);
			}

			// array for 抽卡 装备
			List<Base_equip> baseE = DataPort.equip.ListBaseEquip;
			for (int i = 0, l = baseE.Count; i < l; i++)
			{
				// Every equip is registered under CardEquip without a vo, so IsHaveWay is true for
				// every "e_" id.
				LoadData("e_" + baseE[i].id, GoToType.CardEquip);
			}

			// array for 抽卡 宠物
			List<Base_pet> baseP = DataPort.pet.ListBase.FindAll(delegate(Base_pet p)
			{
				// Pets enter the hero draw only when drawnRatio is above 0 and lead is 0.
				return p.drawnRatio > 0 && p.lead == 0;
			});
			for (int i = 0, l = baseP.Count; i < l; i++)
			{
				LoadData("p_" + baseP[i].id, GoToType.CardHero);
			}
			
			VersionEnum.EquipPetOpenType equipPetOpenType = VersionInit.Instance.versionVo.equippetOpenType;

			switch (equipPetOpenType)
			{
				case VersionEnum.EquipPetOpenType.Close:
				{
					break;
				}
				case VersionEnum.EquipPetOpenType.Opend:
				{
					List<Base_equippet> beep = DataPort.equippet.ListBaseEquipPet;
					
					if (beep != null)
					{
						for (int i = 0; i < beep.Count; i++)
						{
							// Each equip pet is registered under both CardEquippet and Despair
							// with null lists. Despair vos are attached later by LoadDespairData.
							LoadData("ep_" + beep[i].id, GoToType.CardEquippet);
							LoadData("ep_" + beep[i].id, GoToType.Despair);
						}
					}

					List<Base_box_petequip> baseBBE = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_box_petequip>(
							"base_box_petequip", string.Empty,
							string.Empty);
					if (baseBBE != null)
					{
						for (int i = 0; i < baseBBE.Count; i++)
						{
							// The box award strings add more keys to CardEquippet, again without
							// vos.
							LoadData(baseBBE[i].award, GoToType.CardEquippet);
						}
					}
				}
					break;
			}

		}

		private void LoadVipData()
		{
			// array for VIP
			List<Base_vip_power> baseV = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_vip_power>("base_vip_power", "lv>0",
				string.Empty);

			// One vo is built per VIP level above 0 and carries that level in vipLv. jumpToVip
			// later reads the levels from the vo's vipLvs.
			for (int i = 0, l = baseV.Count; i < l; i++)
			{
				var cellVo = new GetWayToVo(GoToType.Vip, -1);
				cellVo.vipLv = baseV[i].lv;
				LoadData(baseV[i].award, GoToType.Vip, cellVo);
			}
		}

		private void LoadTowerData()
		{
			// Only the first tower ranking row is read, and all its awards share one vo.
			Base_towerRanking baseT = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_towerRanking>(
				"base_tower_ranking", "1",
				string.Empty);

			var cellVo = new GetWayToVo(GoToType.Tower, -1);
			LoadData(baseT.award, GoToType.Tower, cellVo);
		}

		private void LoadGuildFightData()
		{
			List<Base_guild_fight_award> baseGF = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_guild_fight_award>("base_guild_fight_award",
				string.Empty, string.Empty);

			// award and awardShow share one vo. When a key appears in both columns, the second
			// SetVo call finds that vo and returns.
			for (int i = 0, l = baseGF.Count; i < l; i++)
			{
				var cellVo = new GetWayToVo(GoToType.GuildFight, -1);
				LoadData(baseGF[i].award, GoToType.GuildFight, cellVo);
				LoadData(baseGF[i].awardShow, GoToType.GuildFight, cellVo);
			}
		}

		private void LoadWorldBossData()
		{
			List<Base_worldboss_award> baseWA = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_worldboss_award>(
				"base_worldboss_award",
				string.Empty, string.Empty);

			for (int i = 0, l = baseWA.Count; i < l; i++)
			{
				var cellVo = new GetWayToVo(GoToType.WorldBoss, -1);
				LoadData(baseWA[i].award, GoToType.WorldBoss, cellVo);
			}
		}

		/// <summary>
		/// 加载副本数据
		/// </summary>
		private void LoadCopyData()
		{
			// array for 副本
			List<Base_copy> Copys = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_copy>("base_copy", string.Empty, string.Empty);

			// Each copy gets its own vo with copyID, name and type. The awards are first reduced
			// by filterEquip to the entries that apply to the main hero's career.
			for (int i = 0, l = Copys.Count; i < l; i++)
			{
				var cellVo = new GetWayToVo(GoToType.Copy, Copys[i].id);
				cellVo.name = Copys[i].name;
				cellVo.copyType = Copys[i].type;
				LoadData(filterEquip(Copys[i].awardShow), GoToType.Copy, cellVo);
			}
		}


		private void LoadPkData(JsonData d)
		{

			// The rows fill LadderShop with the localized name from text 11047.
			for (int i = 0; i < d.Count; i++)
			{
				var cellVo = new GetWayToVo(GoToType.LadderShop, -1);
				cellVo.name = Language.Get(11047, null, '#');
				LoadData(d[i]["award"].ToString(), GoToType.LadderShop, cellVo);
			}
		}

		private void LoadGuildShop(JsonData d)
		{

			// Guild shop rows fill GuildShop. Jumping to this way needs no unlock check in
			// ToSysCB.
			for (int i = 0; i < d.Count; i++)
			{
				var cellVo = new GetWayToVo(GoToType.GuildShop, -1);
				cellVo.name = Language.Get(11048, null, '#');
				LoadData(d[i]["award"].ToString(), GoToType.GuildShop, cellVo);
			}
		}

		private void LoadSignData(JsonData d)
		{

			// The prize and property strings of each row are both registered under SignIn without
			// vos.
			for (int i = 0; i < d.Count; i++)
			{
				LoadData(d[i]["prize"].ToString(), GoToType.SignIn);
				LoadData(d[i]["property"].ToString(), GoToType.SignIn);
			}
		}

		/// <summary>
		/// Each comma-separated entry can end in "-career". An entry with a suffix is kept, without
		/// the suffix, only when the suffix matches the main hero's career. An entry without '-' is
		/// kept whole. For example, "e_1:1-2,i_5:3" gives "e_1:1,i_5:3" for career 2 and "i_5:3"
		/// for career 1.
		/// </summary>
		private string filterEquip(string strAward)
		{
			string tmpResult = string.Empty;
			string[] tmpArray = StringExtensions.ToArray(strAward, ',', true, true);
			User_pet mainHero = DataPort.pet.GetRoleMain();
			for (int i = 0; i < tmpArray.Length; i++)
			{
				string[] tmp = StringExtensions.ToArray(tmpArray[i], '-', true, true);
				if (tmp.Length > 1)
				{
					// The career enum is compared through ToString, so the suffix must match that
					// text exactly.
					if (tmp[1].Equals(mainHero.BasePet.career.ToString()))
					{
						if (tmpResult.Equals(string.Empty))
						{
							tmpResult += tmp[0];
						}
						else
						{
							tmpResult += "," + tmp[0];
						}
					}
				}
				else
				{
					if (tmpResult.Equals(string.Empty))
					{
						tmpResult += tmpArray[i];
					}
					else
					{
						tmpResult += "," + tmpArray[i];
					}
				}
			}
			return tmpResult;
		}

	    /// <summary>
	    /// Calls ToSysCB directly only when CommonAPI.IsHas reports false for this callback and vo.
	    /// </summary>
	    public void ToSys(GetWayToVo cellVo)
	    {
	        if (!CommonAPI.IsHas(ToSysCB, cellVo))
	        {
	            this.ToSysCB(cellVo);
	        }
	    }
	    
		/// <summary>
		/// 跳转
		/// </summary>
		public void ToSysCB(object obj)
		{
			// When a jump helper returns false, or an open panel or lock check fails, the method
			// returns from inside the switch and none of the closing steps below run.
			GetWayToVo cellVo = obj as GetWayToVo;


			switch (cellVo.gotoType)
			{
				case GoToType.ActivityCopy:
				{

				}
				break;
				case GoToType.Copy:
				{
					if (!jumpCopy(cellVo))
						return;
				}
				break;
				case GoToType.LadderShop:
				{

					if (!OpenFunc.IsOpen(BtnFuncCellType.j竞技商店))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}

					// Exchange counts as already shown only when its instance exists and is active
					// both itself and in the hierarchy. In that case tip 11049 is shown and
					// nothing else is closed.
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						// Fight-preparation, tower and hero panels are closed before the shop
						// opens.
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_LADDER, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.GuildShop:
				{
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_Guild, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.Shop:
				{
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_NORMAL, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.CardHero:
				{
					MainController.OpenUI("ChouCardV2");
				}
				break;
				case GoToType.CardEquip:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.c抽卡装备))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					// The equip draw opens the shared draw panel on its equip tab. The hero draw
					// above opens the same panel with no argument.
					MainController.OpenUI("ChouCardV2", obj: DrawHeroCardV2.Type_Equip);
				}
				break;
				case GoToType.SignIn:
				{
				}
				break;
				case GoToType.Vip:
				{
					if (!jumpToVip(cellVo))
						return;
				}
				break;
				case GoToType.Maid:
				{
					if (!jumptoMaid())
						return;
				}
				break;
				case GoToType.Tower:
				{
					if (!jumptoTower())
						return;
				}
				break;
				case GoToType.Pig:
				{
					if (!jumptoPig())
						return;
				}
				break;
				case GoToType.Magic:
				{
					if (!jumptoMagic())
						return;
				}
				break;
				case GoToType.Kill:
				{
					if (!jumptoKill())
						return;
				}
				break;
				case GoToType.Rune:
				{
					if (!jumptoRune())
						return;
				}
				break;
				case GoToType.Gulf:
				{
					if (!jumptoGulf())
						return;
				}
				break;
				case GoToType.GuildFight:
				{
					if (!jumptoGuildFight())
						return;
				}
				break;
				case GoToType.WorldBoss:
				{
					if (!jumptoWorldBoss())
						return;
				}
				break;
				case GoToType.MonsterChange:
				{
					if (!jumptoMonsterChange(cellVo))
						return;
				}
				break;
				case GoToType.Monster:
				{
					if (!jumptoMonster(cellVo))
						return;
				}
				break;
				case GoToType.CardPokedex:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.t图鉴抽卡))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					MainController.OpenUI("ChouCardV2", obj: DrawHeroCardV2.Type_Card);
				}
				break;
				case GoToType.CardEquippet:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.c抽卡专属武器))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					// Equip-pet panels are closed before the draw panel opens on its equip-pet
					// tab.
					CloseEquippetUI();
					MainController.OpenUI("ChouCardV2", obj: DrawHeroCardV2.Type_EquipPet);
				}
				break;
				case GoToType.Despair:
				{
					if (!jumptoDespair(cellVo))
						return;
				}
				break;
				case GoToType.ShopFighter:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.j角斗士商店))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_FIGHTER, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.ShopChallenger:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.t挑战者商店))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_CHALLENGER, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.ShopExplorer:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.t挑战者商店))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_EXPLORER, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.ShopKing:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.w王者之战))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					if (Exchange.instance == null || !Exchange.instance.gameObject.activeSelf || !Exchange.instance.gameObject.activeInHierarchy)
					{
						closeReadyFight();
						ExchangeOpenVO tmpVO = new ExchangeOpenVO(Exchange.TYPE_KINGOFBATTLE, true, string.Empty);
						MainController.OpenUI("Exchange", obj: tmpVO);
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(11049, null, '#'),false);
						return;
					}
				}
				break;
				case GoToType.KingBattle:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.w王者之战))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					closeReadyFight();
					MainController.OpenUI("KingOfBattle");
				}
				break;
				case GoToType.Ladder:
				{
					if (!OpenFunc.IsOpen(BtnFuncCellType.j竞技场))
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return;
					}
					// The ladder is refused with tip 284 while its controller is active.
					if(DataPort.ladder.LadderController != null && DataPort.ladder.LadderController.gameObject.activeSelf && DataPort.ladder.LadderController.gameObject.activeInHierarchy)
					{
						DataPort.tip.ViewSys(Language.Get(284, null, '#'),false);
						return;
					}
					closeReadyFight();
					MainController.OpenUI("Ladder");
				}
				break;
				case GoToType.GuildBoss:
				{
					if (!jumptoGuildBoss())
						return;
				}
				break;
				case GoToType.ArtifactWish:
				{
					if (OpenFunc.IsOpen(BtnFuncCellType.mis神器))
					{
					}
				}
				break;
				case GoToType.Golbin:
					{
						if (!jumptoGolbin())
							return;
					}
					break;
			}
			

			// The VIP way skips this block because jumpToVip has just opened the VIP panel and
			// closeVIP would close it again. MaidMain stays open for the Maid way because
			// jumptoMaid has just driven it.
			if (cellVo.gotoType != GoToType.Vip)
			{
				if (GuildMain.instance)
					GuildMain.instance.onCloseOther();
				if (MaidMain.instance)
				{
					if (cellVo.gotoType != GoToType.Maid)
					{
						MaidMain.instance.OnClickClose(); 
					}
				}
					
				closeVIP();
			}
			// closeShop leaves Exchange open for the shop ways, which have just opened it.
			closeShop(cellVo.gotoType);
			
			// From here on, every successful jump closes the item tips, the get-way panel itself,
			// the bag and a fixed set of named panels whenever they are found.
			if(TipUseGet.instance)
				TipUseGet.instance.ClickClose();
			if(GetWayTo.instance)
				GetWayTo.instance.OnClickClose();
			if(TipItem.instance)
				TipItem.instance.OnClickClose();
			if(Panel_Bag.instance)
				MainController.CloseUIToView("Bag", true, true, false);

			if (Copy.single)
			{
				MainController.CloseUIToView("CopySelect", true, true, false);
			}

			if (FirstRecharge.instances) {
				FirstRecharge.instances.OnClickClose();
			}

			UIView tmpView = UIViewManager.FindPanel("HeroUpgrade");
			if(tmpView != null) {
				MainController.CloseUI("HeroUpgrade");
			}
			
			tmpView = UIViewManager.FindPanel("HeroUpExp");
			if(tmpView != null) {
				MainController.CloseUI("HeroUpExp");
			}

			tmpView = UIViewManager.FindPanel("SignMthPanel");
			if(tmpView != null) {
				MainController.CloseUI("SignMthPanel");
			}
			
			tmpView = UIViewManager.FindPanel("HeroUpgradeFoster");
			if(tmpView != null) {
				MainController.CloseUI("HeroUpgradeFoster");
			}

			tmpView = UIViewManager.FindPanel("HeroUpgradeMainRole");
			if(tmpView != null) {
				MainController.CloseUI("HeroUpgradeMainRole");
			}

			tmpView = UIViewManager.FindPanel("HeroPetProperty");
			if(tmpView != null) {
				MainController.CloseUI("HeroPetProperty");
			}
			
			if(TipAwardBox.instance)
				TipAwardBox.instance.OnClose();
			if(TipFlowerRanking.instance)
				TipFlowerRanking.instance.OnClickClose();

			tmpView = UIViewManager.FindPanel("Chat");
			if(tmpView != null) {
				MainController.CloseUI("Chat");
			}

			tmpView = UIViewManager.FindPanel("TipBuy");
			if(tmpView != null) {
				MainController.CloseUI("TipBuy");
			}

			tmpView = UIViewManager.FindPanel("EquipsStrengthen");
			if(tmpView != null) {
				MainController.CloseUI("EquipsStrengthen");
			}
			tmpView = UIViewManager.FindPanel("GuideStrengthen");
			if(tmpView != null) {
				MainController.CloseUI("GuideStrengthen");
			}
			tmpView = UIViewManager.FindPanel("Social");
			if(tmpView != null) {
				MainController.CloseUI("Social");
			}
			tmpView = UIViewManager.FindPanel("SocialFlowerRecord");
			if(tmpView != null) {
				MainController.CloseUI("SocialFlowerRecord");
			}
			tmpView = UIViewManager.FindPanel("Mail");
			if(tmpView != null) {
				MainController.CloseUI("Mail");
			}

			if(ActivityCrazyController.instances)
				MainController.CloseUI("ActivityCrazy");

			tmpView = UIViewManager.FindPanel("ActivTurnDisc");
			if(tmpView != null) {
				MainController.CloseUI("ActivTurnDisc");
			}
			tmpView = UIViewManager.FindPanel("TurnDiscList");
			if(tmpView != null) {
				MainController.CloseUI("TurnDiscList");
			}
			tmpView = UIViewManager.FindPanel("TipEggAwards");
			if(tmpView != null) {
				MainController.CloseUI("TipEggAwards");
			}
			tmpView = UIViewManager.FindPanel("ActivityYY");
			if(tmpView != null) {
				MainController.CloseUI("ActivityYY");
			}
			tmpView = UIViewManager.FindPanel("WorldBoss");
			// The WorldBoss panel stays open when it is the target of this jump, since
			// jumptoWorldBoss has just opened it.
			if(tmpView != null && cellVo.gotoType != GoToType.WorldBoss) {
				MainController.CloseUI("WorldBoss");
			}
			tmpView = UIViewManager.FindPanel("WorldBossPrize");
			if(tmpView != null) {
				MainController.CloseUI("WorldBossPrize");
			}
			tmpView = UIViewManager.FindPanel("GuildFightList");
			if(tmpView != null) {
				MainController.CloseUI("GuildFightList");
			}
			tmpView = UIViewManager.FindPanel("GuildFightRank");
			if(tmpView != null) {
				MainController.CloseUI("GuildFightRank");
			}

			tmpView = UIViewManager.FindPanel("LimitGift");
			if(tmpView != null) {
				MainController.CloseUI("LimitGift");
			}

			tmpView = UIViewManager.FindPanel("TipRideUnlock");
			if(tmpView != null) {
				MainController.CloseUI("TipRideUnlock");
			}

		}

		/// <summary>
		/// Closes each of the five equip-pet panels that UIViewManager can find. It is used before
		/// the equip-pet draw and before TowerDespair.
		/// </summary>
		private void CloseEquippetUI()
		{
			UIView tmpView = null;

			tmpView = UIViewManager.FindPanel("EquipPetWeapon");
			if(tmpView != null) {
				MainController.CloseUI("EquipPetWeapon");
			}
			tmpView = UIViewManager.FindPanel("EquipPetWash");
			if(tmpView != null) {
				MainController.CloseUI("EquipPetWash");
			}
			tmpView = UIViewManager.FindPanel("EquipPetDecompose");
			if(tmpView != null) {
				MainController.CloseUI("EquipPetDecompose");
			}
			tmpView = UIViewManager.FindPanel("EquipPetCheck");
			if(tmpView != null) {
				MainController.CloseUI("EquipPetCheck");
			}
			tmpView = UIViewManager.FindPanel("EquipPetStrengthen");
			if(tmpView != null) {
				MainController.CloseUI("EquipPetStrengthen");
			}
		}

		/// <summary>
		/// Closes fight-preparation panels, the tower and despair views, HeroPet and the
		/// super-equip views before a shop, the King battle or the ladder opens.
		/// </summary>
		private void closeReadyFight()
		{
			if(Panel_ReadyFight.single)
				Panel_ReadyFight.single.ClickClose();
			if(Panel_ReadyFightAct.instance)
				Panel_ReadyFightAct.instance.ClickClose();
			if(Panel_ReadyFightAct_boar.instance)
				Panel_ReadyFightAct_boar.instance.ClickClose();

			if(TowerPanel.instance)
				TowerPanel.instance.OnClickClose();

			UIView tmpView = UIViewManager.FindPanel("TowerFormation");
			if(tmpView != null) {
				MainController.CloseUI("TowerFormation");
			}

			tmpView = UIViewManager.FindPanel("TowerDespair");
			if(tmpView != null) {
				MainController.CloseUI("TowerDespair");
			}
			tmpView = UIViewManager.FindPanel("TowerDespairFormat");
			if(tmpView != null) {
				MainController.CloseUI("TowerDespairFormat");
			}
			tmpView = UIViewManager.FindPanel("HeroPet");
			if(tmpView != null) {
				MainController.CloseUI("HeroPet");
			}
			tmpView = UIViewManager.FindPanel("SuperEquip");
			if(tmpView != null) {
				MainController.CloseUI("SuperEquip");
			}
			tmpView = UIViewManager.FindPanel("TipSuperEquipEvo");
			if(tmpView != null) {
				MainController.CloseUI("TipSuperEquipEvo");
			}
		}

		/// <summary>
		/// If the monster card screen is already active, it only switches to the stored chapter
		/// page instead of opening a second copy.
		/// </summary>
		private bool jumptoMonster(GetWayToVo vo)
		{
			if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			if (MonsterCardMain.instances != null && MonsterCardMain.instances.gameObject.activeSelf)
			{
				MonsterCardMain.instances.ChangePage(vo.copyType);
			}
			else
			{
				MainController.OpenUI("MonsterCard", obj: vo.copyType);
			}

			return true;
		}

		private bool jumptoMonsterChange(GetWayToVo vo)
		{
			if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			// The MonsterChange panel opens in the front-top container with the stored chapter.
			MainController.OpenUI("MonsterChange",MainController.ContainerFrontTop,vo.copyType);
			return true;
		}
		
		
		

		/// <summary>
		/// There are two unlock checks: the maid outing itself, and the maid function when MaidMain
		/// is not open. An outing already in progress gives tip 11051. Otherwise the outing starts
		/// in the open panel, or MaidLive2D opens in outing mode.
		/// </summary>
		private bool jumptoMaid()
		{
			if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
			{
				DataPort.tip.ViewSys(Language.Get(11050, null, '#'),false);
				return false;
			}

			if (MaidMain.instance)
			{
				if (MaidMain.instance.maidOutActiv())
				{
					DataPort.tip.ViewSys(Language.Get(11051, null, '#'),false);
					return false;
				}
				MaidMain.instance.OnClickMaidOut();
			}
			else
			{
				if (!OpenFunc.IsOpen(BtnFuncCellType.n女仆))
				{
					DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
					return false;
				}
				MaidOpenVO vo = new MaidOpenVO(MaidOpenVO.TYPE_OUT, true);
				MainController.OpenUI("MaidLive2D", obj: vo);
			}
			return true;
		}

		/// <summary>
		/// Refuses with tip 11052 while TowerPanel exists; otherwise it opens it.
		/// </summary>
		private bool jumptoTower()
		{
			if (TowerPanel.instance)
			{
				DataPort.tip.ViewSys(Language.Get(11052, null, '#'),false);
				return false;
			}
			else
			{
				MainController.OpenUI("TowerPanel");
			}
			return true;
		}

		/// <summary>
		/// The checks run in order: boar prep panel already open, function lock, then time window.
		/// When the window is closed, the open weekdays of group 4 are formatted into text 296.
		/// </summary>
		private bool jumptoPig()
		{
			if (UIViewManager.FindPanel("ReadyFightActivBoar"))
			{
				DataPort.tip.ViewSys(Language.Get(11053, null, '#'),false);
				return false;
			}
			if (!OpenFunc.IsOpen(BtnFuncCellType.y野猪大作战))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}

			if (!DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Boar))
			{
				var tmpCopyGroupCfg = DataPort.copyAct.GetUserCopyActivityShowGroup(4);
				var weeksStr = DataPort.copyAct.GetWeeks(tmpCopyGroupCfg);
				DataPort.tip.ViewSys(Language.Get(296, new string[] { weeksStr }, '#'), false);
				return false;
			}

			MainController.OpenUI("CopyActivList_boar", MainController.ContainerNormal);

			return true;

		}

		/// <summary>
		/// Uses the same check order as jumptoPig. When allowed, it opens the activity list with
		/// the count data of chapter 1.
		/// </summary>
		private bool jumptoMagic()
		{
			if (UIViewManager.FindPanel("ReadyFightActiv"))
			{
				DataPort.tip.ViewSys(Language.Get(11054, null, '#'),false);
				return false;
			}
			if (!OpenFunc.IsOpen(BtnFuncCellType.m魔法森林))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			
			if (!DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Magic))
			{
				var tmpCopyGroupCfg = DataPort.copyAct.GetUserCopyActivityShowGroup(1);
				var weeksStr = DataPort.copyAct.GetWeeks(tmpCopyGroupCfg);
				DataPort.tip.ViewSys(Language.Get(296, new string[] { weeksStr }, '#'), false);
				return false;
			}

			User_copyActNum magicNum = DataPort.copyAct.GetCopyNumBuyChapter(1);
			MainController.OpenUI("CopyActivList", MainController.ContainerNormal, magicNum, true);

			return true;
		}


		/// <summary>
		/// This way checks the ReadyFight panel rather than ReadyFightActiv, and it uses group and
		/// chapter 3 with the Gold time type.
		/// </summary>
		private bool jumptoGolbin()
		{
			if (UIViewManager.FindPanel("ReadyFight"))
			{
				DataPort.tip.ViewSys(Language.Get(11054, null, '#'), false);
				return false;
			}
			if (!OpenFunc.IsOpen(BtnFuncCellType.x小偷哥布林))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
				return false;
			}
			
			
			if (!DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Gold))
			{
				var tmpCopyGroupCfg = DataPort.copyAct.GetUserCopyActivityShowGroup(3);
				var weeksStr = DataPort.copyAct.GetWeeks(tmpCopyGroupCfg);
				DataPort.tip.ViewSys(Language.Get(296, new string[] { weeksStr }, '#'),false);
				return false;
			}

			User_copyActNum goldNum = DataPort.copyAct.GetCopyNumBuyChapter(3);
			MainController.OpenUI("CopyActivList", MainController.ContainerNormal, goldNum, true);

			return true;
		}

		/// <summary>
		/// Refuses while WorldBoss is open. Otherwise it closes GuildMain if found, then opens
		/// WorldBoss.
		/// </summary>
		private bool jumptoWorldBoss()
		{
			//世界boss
			if (UIViewManager.FindPanel("WorldBoss"))
			{
				DataPort.tip.ViewSys(Language.Get(23259, null, '#'),false);
				return false;
			}
			if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}

			UIView tmpView = UIViewManager.FindPanel("GuildMain");
			if(tmpView != null) {
				MainController.CloseUI("GuildMain");
			}

			MainController.OpenUI("WorldBoss");
			return true;
		}

		/// <summary>
		/// A gid of 0 blocks the jump with tip 11022. Otherwise GuildMain opens with a GuildJumpVo
		/// naming GuildBoss.
		/// </summary>
		private bool jumptoGuildBoss()
		{
			//公会boss
			if (DataPort.user.data.gid == 0)
			{
				DataPort.tip.ViewSys(Language.Get(11022, null, '#'),false);
				return false;
			}
			GuildJumpVo vo = new GuildJumpVo("GuildBoss", null);
			MainController.OpenUI("GuildMain", obj: vo);
			return true;
		}

		/// <summary>
		/// The guild level check only runs when userGuild is loaded; with a null userGuild the jump
		/// goes ahead.
		/// </summary>
		private bool jumptoGuildFight()
		{
			if (UIViewManager.FindPanel("GuildFightList"))
			{
				DataPort.tip.ViewSys(Language.Get(23260, null, '#'),false);
				return false;
			}
			if (DataPort.user.data.gid == 0)
			{
				DataPort.tip.ViewSys(Language.Get(11022, null, '#'),false);
				return false;
			}
			User_guild ug = DataPort.guild.userGuild;
			if (ug != null)
			{
				if (ug.lv < DataPort.guildFight.openLv)
				{
					DataPort.tip.ViewSys(Language.Get(23261, null, '#'),false);
					return false;
				}
			}

			GuildJumpVo vo = new GuildJumpVo("GuildFightList", null);
			MainController.OpenUI("GuildMain", obj: vo);
			return true;
		}

		private bool jumptoGulf()
		{
			if (UIViewManager.FindPanel("GulfTreasure"))
			{
				DataPort.tip.ViewSys(Language.Get(11055, null, '#'),false);
				return false;
			}
			// When the gulf function is locked, only GulfType Opend shows tip 36; the Close
			// version returns false with no tip.
			if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾))
			{
				
				switch (VersionInit.Instance.versionVo.gulfType)
				{
					case VersionEnum.GulfType.Close:
					{
											
					}
					
					break;
					case VersionEnum.GulfType.Opend:
					{
						DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
						return false;
					}
				}
				
				
				return false;
			}

			// The chest time window must also be open before the gulf scene is loaded.
			if (!DataPort.chest.IsTimeOpenChest())
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			UISceneLoader.Create(
				new UISceneLoadConfig("scene_gulftreasure", true, 40),
				new UISceneLoadConfig("Main", true, 40),
				true, "GulfTreasure", true);
			return true;
		}

		/// <summary>
		/// Same pattern as jumptoMagic, with group and chapter 2 for the Kill activity.
		/// </summary>
		private bool jumptoKill()
		{
			if (UIViewManager.FindPanel("ReadyFightActiv"))
			{
				DataPort.tip.ViewSys(Language.Get(11054, null, '#'),false);
				return false;
			}
			if (!OpenFunc.IsOpen(BtnFuncCellType.j剿灭余党))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			if (!DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Kill))
			{
				
				var tmpCopyGroupCfg = DataPort.copyAct.GetUserCopyActivityShowGroup(2);
				var weeksStr = DataPort.copyAct.GetWeeks(tmpCopyGroupCfg);
				DataPort.tip.ViewSys(Language.Get(296, new string[] { weeksStr }, '#'),false);
				return false;
			}

			User_copyActNum killNum = DataPort.copyAct.GetCopyNumBuyChapter(2);
			MainController.OpenUI("CopyActivList", MainController.ContainerNormal, killNum, true);
			return true;
		}

		/// <summary>
		/// Same pattern, with group and chapter 5 for the Rune activity.
		/// </summary>
		private bool jumptoRune()
		{
			if (UIViewManager.FindPanel("ReadyFightActiv"))
			{
				DataPort.tip.ViewSys(Language.Get(11054, null, '#'),false);
				return false;
			}
			if (!OpenFunc.IsOpen(BtnFuncCellType.f符文之塔))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}

			if (!DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Rune))
			{
				var tmpCopyGroupCfg = DataPort.copyAct.GetUserCopyActivityShowGroup(5);
				var weeksStr = DataPort.copyAct.GetWeeks(tmpCopyGroupCfg);
				DataPort.tip.ViewSys(Language.Get(296, new string[] { weeksStr }, '#'),false);
				return false;
			}

			User_copyActNum runeNum = DataPort.copyAct.GetCopyNumBuyChapter(5);
			MainController.OpenUI("CopyActivList", MainController.ContainerNormal, runeNum, true);
			return true;
		}


		/// <summary>
		/// Refuses while TowerDespair is open or the function is locked. Otherwise it closes the
		/// equip-pet panels and opens TowerDespair.
		/// </summary>
		private bool jumptoDespair(GetWayToVo cellVo)
		{
			if (UIViewManager.FindPanel("TowerDespair"))
			{
				DataPort.tip.ViewSys(Language.Get(11054, null, '#'),false);
				return false;
			}

			if (!OpenFunc.IsOpen(BtnFuncCellType.j绝望之地))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			CloseEquippetUI();
			MainController.OpenUI("TowerDespair");

			return true;
		}

		/// <summary>
		/// Refuses while a Copy or ReadyFight panel exists, or when the copy is not open. A copyID
		/// of -1 leaves both select vos null.
		/// </summary>
		private bool jumpCopy(GetWayToVo cellVo)
		{
			if (Copy.single || Panel_ReadyFight.single)
			{
				DataPort.tip.ViewSys(Language.Get(11056, null, '#'),false);
				return false;
			}
			
			if (!DataPort.copy.isOpenCopyID(cellVo.copyID))
			{
				DataPort.tip.ViewSys(Language.Get(36, null, '#'),false);
				return false;
			}
			Vo_CopySelect copy_vo = null;
			if (cellVo.copyID != -1)
				copy_vo = new Vo_CopySelect(cellVo.copyID);

			// With a HeroController present, it opens ReadyFight directly and closes VIP, Bag and
			// the get-way panel itself. It returns false so ToSysCB skips its general closing
			// steps.
			if (HeroController.Instance)
			{
				Vo_CellCopy cell_vo = null;
				if (cellVo.copyID != -1)
				{
					cell_vo = new Vo_CellCopy(cellVo.copyID, false);
				}
				closeVIP();
				if (Panel_Bag.instance)
					Panel_Bag.instance.OnClickClose();
				if (GetWayTo.instance)
					GetWayTo.instance.OnClickClose();
				MainController.directOpen("ReadyFight", MainController.ContainerMiddle, cell_vo, false);
				return false;
			}
			// In the farm scene, the main scene is loaded with CopySelect and false is returned,
			// so no closing steps run in this scene.
			if (MainController.curScene == "farm")
			{
				MainController.loadMainSceneF("CopySelect", copy_vo, InCityType.NORMAL);
				return false;
			}
			MainController.OpenUI("CopySelect", null, copy_vo, false, true);
			
			return true;
		}

		/// <summary>
		/// Closes the VIP panel only when UIViewManager finds it.
		/// </summary>
		private void closeVIP()
		{
			UIView tmpView = UIViewManager.FindPanel("VIP");
			if (tmpView != null)
			{
				MainController.CloseUI("VIP");
			}
		}

		/// <summary>
		/// LadderShop, Shop and the other shop ways never touch Exchange. Copy, CardHero and CardEquip close it with the
		/// default call, and every other way passes false.
		/// </summary>
		private void closeShop(GoToType way)
		{
			if (way != GoToType.LadderShop && way != GoToType.Shop && way != GoToType.GuildShop && way != GoToType.ShopFighter
				&& way != GoToType.ShopChallenger && way != GoToType.ShopExplorer && way != GoToType.ShopKing)
			{
				if (Exchange.instance)
				{
					if (way == GoToType.Copy || way == GoToType.CardHero || way == GoToType.CardEquip)
					{
						MainController.CloseUI("Exchange");
					}
					else
					{
						MainController.CloseUI("Exchange", false);
					}
					
				}
			}
		}

		/// <summary>
		/// Refuses with tip 11057 while VIP is open. It selects the first level in vipLvs whose
		/// isGet entry, at index level minus 1, is "0", and falls back to the first listed level.
		/// For example, vipLvs [3,5] with isGet[2]="1" and isGet[4]="0" selects 5. vipLvs must hold
		/// at least one level, because the fallback reads element 0.
		/// </summary>
		private bool jumpToVip(GetWayToVo cellVo)
		{
			UIView tmpView = UIViewManager.FindPanel("VIP");
			if (tmpView != null)
			{
				DataPort.tip.ViewSys(Language.Get(11057, null, '#'),false);
				return false;
			}
			User_vip userVipPower = DataPort.vip.userVipPower;
			VipSelectType vType = new VipSelectType(-1);
			for (int i = 0; i < cellVo.vipLvs.Count; i++)
			{
				if (userVipPower.isGet[cellVo.vipLvs[i] - 1] == "0")
				{
					vType.selectVip = cellVo.vipLvs[i];
					break;
				}
			}
			if (vType.selectVip == -1)
			{
				vType.selectVip = cellVo.vipLvs[0];
			}

			MainController.OpenUI("VIP", obj: vType);
			return true;

		}

		/// <summary>
		/// Does nothing, so the data index and the isFirstIn flag stay as they are.
		/// </summary>
		public void Destroy()
		{

		}
	}
}
