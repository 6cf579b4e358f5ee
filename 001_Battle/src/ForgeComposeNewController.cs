/*
 * Drives the newer compose panel. The player picks one hero, which selects a Base_Forge_ComSetting
 * row by quality, then fills that row's need count of slots with same-quality fragments and sends
 * the hero id and material list to the server. SetData and UpdateData run SetHero, InitCommonCell
 * and SetNeedGold in that order, because slot creation and the cost text both read the baseForge
 * that SetHero sets. Slots are built once per hero and destroyed by ClearMaterial when the hero
 * changes or is cleared. The shared ForgeMaterial page returns picks through callbacks.
 */
using DB;
using LitJson;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ForgeComposeNewController : MonoBehaviour
{
	[SerializeField]
	private LanguageLabel txtNeedGold;
	[SerializeField]
	private LanguageLabel txtNeedItem;
	[SerializeField]
	private GameObject iconHero;
	[SerializeField]
	private GameObject objComCell;
	[SerializeField]
	private GameObject forgeAddMatConCell;
	[SerializeField]
	private Button btnClear;
	[SerializeField]
	private TextMeshProUGUI txtInfo;

	private CommonCell commonCell;
	/// <summary>
	/// The chosen hero; null hides the hero cell and the clear button.
	/// </summary>
	private CommonCellData commonCellData;
	/// <summary>
	/// Hero picker entries, built on first open and reused; each successful compose raises the
	/// matching entry's num.
	/// </summary>
	private List<CommonCellData> lsComCellD;
	private List<ForgeAddMatConCell> listMaterialCell;
	/// <summary>
	/// Last list built by GetListUserPet; OnClickOneKeyAdd reads it right after refreshing it.
	/// </summary>
	private List<CommonCellData> listMaterial;
	/// <summary>
	/// Settings row for the chosen hero's quality; null with no hero or no matching row.
	/// </summary>
	private Base_Forge_ComSetting baseForge;
	private List<Base_Forge_ComSetting> listBase;
	private User_composite userComposite;

	public void SetData()
	{
		if (listBase == null)
		{
			// Settings rows load once and stay cached for later SetData calls.
			listBase = M.BaseISingleton<DBManager>.I.DBH.SelectDB<Base_Forge_ComSetting>("base_forgecompose_setting", "1", string.Empty);
		}

		userComposite = DataPort.compositeP.userComposite;
		SetHero();
		InitCommonCell();
		SetNeedGold();
	}

	/// <summary>
	/// 设置英雄ui
	/// </summary>
	private void SetHero()
	{
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(iconHero.transform);
		}

		baseForge = null;
		if (commonCellData != null)
		{
			baseForge = listBase.Find(d => d.quality == commonCellData.quality);
			commonCellData.hideNum = false;
		}
		
		commonCell.Data = commonCellData;
		commonCell.gameObject.SetActive(commonCellData != null);
		btnClear.gameObject.SetActive(commonCellData != null);
	}

	/// <summary>
	/// 设置素材格子，碎片可打造，个数为表中配置
	/// </summary>
	private void InitCommonCell()
	{
		// Slots are built only when none exist and a row is known, so a new hero needs
		// ClearMaterial first for its need count to apply.
		if(listMaterialCell == null && baseForge != null)
		{
			listMaterialCell = new List<ForgeAddMatConCell>();
			for (int i = 0; i < baseForge.need; i++)
			{
				GameObject item = GameObject.Instantiate(forgeAddMatConCell);
				item.transform.SetParent(objComCell.transform, false);
				item.SetActive(true);

				ForgeAddMatConCell cell = item.GetComponent<ForgeAddMatConCell>();
				cell.SetContent(null, SelectCallBack);
				listMaterialCell.Add(cell);
			}
		}
	}

	/// <summary>
	/// 选择素材格子
	/// </summary>
	private void SelectCallBack()
	{
		ForgeMaterialData data = new ForgeMaterialData();
		data.title = Language.Get(124);
		data.callBackListData = UpdateDataMat;
		data.dataList = GetListUserPet();
		int num = GetCurNum();
		// The picker's limit is the row's need minus the slots already filled.
		data.limitNum = baseForge.need - num;
		MainController.OpenUI(PageName.ForgeMaterial, MainController.ContainerFrontTop, data);
	}

	/// <summary>
	/// 设置格子数据
	/// </summary>
	/// <param name="obj"></param>
	private void UpdateDataMat(List<CommonCellData> obj)
	{
		int num = obj.Count;
		int length = listMaterialCell.Count;
		// Each item goes into the first empty slot; items beyond the empty slots are dropped.
		for (int i = 0; i < num; i++)
		{
			for (int l = 0; l < length; l++)
			{
				if (listMaterialCell[l].Data == null)
				{
					listMaterialCell[l].SetContent(obj[i], SelectCallBack);
					break;
				}
			}
		}

		SetNeedGold();
	}

	/// <summary>
	/// 清空格子
	/// </summary>
	/// <param name="isDestroy"></param>
	private void ClearMaterial(bool isDestroy = true)
	{
		for (int i = 0; i < listMaterialCell.Count; i++)
		{
			// Without destroying, slots are emptied but kept for the next compose.
			if (isDestroy)
			{
				GameObject.Destroy(listMaterialCell[i].gameObject);
			}
			else
			{
				listMaterialCell[i].SetContent(null, SelectCallBack);
			}
		}
		if (isDestroy)
		{
			listMaterialCell = null;
		}
	}

	/// <summary>
	/// 获取用户拥有的英雄碎片
	/// </summary>
	/// <returns></returns>
	public List<CommonCellData> GetListUserPet()
	{
		// Offers non-role pets of the hero's quality, leaves out the hero's own pid, and lowers
		// each count by the copies already in slots; entries with nothing left are dropped.
		List<User_pet> list = DataPort.pet.GetUserPetsWithQuality(baseForge.quality);
		listMaterial = new List<CommonCellData>();
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsRole())
			{
				continue;
			}

			if (list[i].pid == commonCellData.baseId)
			{
				continue;
			}
			int num = list[i].card - GetNumInMat(list[i].pid);
			if (num <= 0)
			{
				continue;
			}
			User_pet user_pet = list[i].Copy();
			user_pet.card = num;
			CommonCellData data = new CommonCellData(user_pet.BasePet, user_pet.card);
			data.fragment = true;
			listMaterial.Add(data);
		}
		return listMaterial;
	}

	/// <summary>
	/// 已经添加的格子中相同id的数量
	/// </summary>
	/// <param name="_pid"></param>
	/// <returns></returns>
	private int GetNumInMat(int _pid)
	{
		int num = listMaterialCell.Count;
		int count = 0;
		for (int i = 0; i <num; i++)
		{
			if (listMaterialCell[i].Data != null && listMaterialCell[i].Data.baseId== _pid)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 设置需要的材料和金币
	/// </summary>
	private void SetNeedGold()
	{
		if (baseForge == null)
		{
			txtNeedGold.text="0";
			txtNeedItem.text = Language.Get(32002, new string[] { ": 0/0" });
		}
		else
		{
			txtNeedGold.text= baseForge.cost.ToString();
			int curMatNum = GetCurNum();
			string curMatNumColor = (curMatNum >= baseForge.need) ? curMatNum.ToString() : "<color='#FF0000FF'>" + curMatNum + "</color>";
			txtNeedItem.text= Language.Get(32002, new string[] { ": " + curMatNumColor + "/" + baseForge.need });
		}
		// The compose count line shows in both cases.
		txtInfo.text= Language.Get(376, new string[] { userComposite.composite_num.ToString(), DataPort.BaseInit.composite_limit_num.ToString() });
	}

	/// <summary>
	/// 获取当前素材格子数量
	/// </summary>
	/// <returns></returns>
	private int GetCurNum()
	{
		int num = 0;
		if (listMaterialCell == null)
		{
			return num;
		}
		int totalNum = listMaterialCell.Count;
		for (int i = 0; i < totalNum; i++)
		{
			if (listMaterialCell[i].Data != null)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// 设置英雄数据
	/// </summary>
	/// <param name="obj"></param>
	private void UpdateData(List<CommonCellData> obj)
	{
		if (obj.Count > 0)
		{
			if (listMaterialCell != null)
			{
				ClearMaterial();
			}
			commonCellData = obj[0];
		}
		SetHero();
		InitCommonCell();
		SetNeedGold();
	}

	/// <summary>
	/// 获取素材字符串用于协议
	/// </summary>
	/// <returns></returns>
	private string GetMaterialStr()
	{
		string str = string.Empty;
		int totalLength = listMaterialCell.Count;
		for (int i = 0; i < totalLength; i++)
		{
			if (listMaterialCell[i].Data != null)
			{
				if (str.Equals(string.Empty))
				{
					// Example: slots holding ids 101, 101 and 205 give pf_101,pf_101,pf_205.
					str = "pf_" + listMaterialCell[i].Data.baseId;
				}
				else
				{
					str = str + ",pf_" + listMaterialCell[i].Data.baseId;
				}
			}
		}

		return str;
	}

	/// <summary>
	/// 选择英雄卡
	/// </summary>
	public void OnClickAddHero()
	{
		if (lsComCellD == null)
		{
			lsComCellD = new List<CommonCellData>();
			// Offers only non-role pets with lv above zero; caching keeps the counts that composes
			// adjusted.
			List<User_pet> list = DataPort.pet.GetAllUserPet().FindAll(d => d.lv > 0);
			for (int i = 0; i < list.Count; i++)
			{
                if (list[i].IsRole())
                {
                    continue;
                }
                CommonCellData item = new CommonCellData(list[i].BasePet, list[i].card);
				item.fragment = true;
				item.originData = list[i];
				lsComCellD.Add(item);
			}
		}
		ForgeMaterialData data = new ForgeMaterialData();
		data.title = Language.Get(335);
		data.callBackListData = UpdateData;
		data.dataList = lsComCellD;
		// One hero at a time.
		data.limitNum = 1;
		data.isShowNeedNum = false;
		MainController.OpenUI(PageName.ForgeMaterial, MainController.ContainerFrontTop, data);
	}
	/// <summary>
	/// 一键添加
	/// </summary>
	public void OnClickOneKeyAdd()
	{
		if (commonCellData == null)
		{
			DataPort.tip.ViewSys(Language.Get(336));
			return;
		}
		int num = GetCurNum();
		if (baseForge.need <= num)
		{
			return;
		}
		// Refreshes listMaterial so counts reflect the current slots.
		GetListUserPet();//刷新列表
		int startNum = 0;
		int count = listMaterial.Count;
		int totalNum = 0;
		List<CommonCellData> list = new List<CommonCellData>();
		num = baseForge.need - num;
		// Takes each entry up to its num times, in list order, until the missing count is reached.
		// Example: missing 3, with A at num 2 and B at num 5, gives A, A, B.
		while (startNum< count)
		{
			if (list.Count>= num)
			{
				break;
			}
			if (listMaterial[startNum].num > totalNum)
			{
				totalNum++;
				list.Add(listMaterial[startNum]);
			}
			else
			{
				startNum++;
				totalNum = 0;
			}
		}
		if (list.Count <= 0)
		{
			return;
		}
		UpdateDataMat(list);
	}
	/// <summary>
	/// 打造
	/// </summary>
	public void OnClickCompose()
	{
		// Checks, in order, remaining compose count, a chosen hero and full slots; the last two
		// share one tip.
		if (userComposite.composite_num <= 0)
		{
			DataPort.tip.ViewSys(Language.Get(314));
			return;
		}
		if (commonCellData == null)
		{
			DataPort.tip.ViewSys(Language.Get(336));
			return;
		}
		int num = GetCurNum();
		if (baseForge.need > num)
		{
			DataPort.tip.ViewSys(Language.Get(336));
			return;
		}
		JsonData jb = new JsonData();
		jb["pid"]=commonCellData.baseId;
		jb["pfid"]= GetMaterialStr();
		SocketController.api("Composite.newCompositeRes", jb, delegate (JsonData j)
		{
			// On reply the hero's picker entry gains one, and the slots are emptied but kept for
			// another compose.
			CommonCellData cellData = lsComCellD.Find(d => d.baseId == commonCellData.baseId);
			cellData.num++;
			ClearMaterial(false);
			SetNeedGold();
			if (j.Keys.Contains("addWards"))
			{
				DataPort.tip.ViewAwardList((string)j["addWards"]);
			}
		});
	}

	/// <summary>
	/// 清除英雄卡，清除材料格子
	/// </summary>
	public void OnClickClearHero()
	{
		commonCellData = null;
		SetHero();
		ClearMaterial();
		SetNeedGold();
	}
}
