/*
 * Item detail popup with Use, One-key use and Get buttons. setVo builds a CommonCell for the
 * object, fills name, info and count, then picks buttons by the object's runtime type. For a
 * User_item whose BaseItem.type is 1, it also checks keys in propertyData: "open" or useType "box"
 * enables both use buttons, and "jump" enables only Use. Get appears when DataPort.getWay has a
 * source and MainController exists. The click handlers repeat the same propertyData checks to call
 * the item API, then hide the view through UIViewSwitcher.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;

public class TipUseGet : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txt_title;
	[SerializeField] LanguageLabel txt_name;
	[SerializeField] LanguageLabel txt_num;
	[SerializeField] LanguageLabel txt_info;
	[SerializeField] Button btn_OneKeyUse;
	[SerializeField] Button btn_Use;
	[SerializeField] Button btn_Get;
	[SerializeField] GameObject iconParent;

	object objData;
	CommonCell cell;

	public static TipUseGet instance;

	void Awake()
	{
		btn_OneKeyUse.gameObject.SetActive(false);
		btn_Use.gameObject.SetActive(false);
		btn_Get.gameObject.SetActive(false);
	}

	void Start()
	{
		// Assigned in Start, so instance is still null between Awake and the first frame.
		instance = this;
	}

    public void OnBeforeEnter()
    {
        var obj = UIViewPipeline.Get(UIResNames.TipUseGet);
        setVo(obj);
    }
	public void setVo(object obj)
	{
		objData = obj;
		cell = CommonCell.Create(iconParent.transform, obj);
		txt_name.text = cell.Data.name;
		txt_info.text = cell.Data.info;
		txt_num.text = Language.Get(107, Func.Obj2StringNumber(cell.Data.num));
		// Exact type comparison; a Base_item of type 8 shows no count at all.
		if(cell.Data.originData.GetType()==typeof(Base_item)&&(cell.Data.originData as Base_item).type == 8)
		{
			txt_num.text = string.Empty;
		}
		// Clicking the icon inside this popup does nothing.
		cell.onPointerClick = (c)=>{
			
		};

		btn_Use.gameObject.SetActive(false);
		btn_Get.gameObject.SetActive(false);
		btn_OneKeyUse.gameObject.SetActive(false);
		// GetType equality matches exact types only, so derived classes fall through to the later
		// branches.
		if ((obj.GetType() == typeof(User_equip)) || 
			(obj.GetType() == typeof(User_item) && (obj as User_item).BaseItem.type != 1) ||
			(obj.GetType() == typeof(User_pet) || obj.GetType() == typeof(Base_item) ||
			cell.Data.strType == "pf"))
		{
			// For "pf" the lookup key is "pf_" plus baseId, e.g. "pf_12"; other objects use their
			// award string.
			if (DataPort.getWay.GetData(cell.Data.strType.Equals("pf") ? ("pf_" + cell.Data.baseId) : cell.Data.award) != null)
			{
				if (MainController.instance == null)
				{
					btn_Get.gameObject.SetActive(false);
				}
				else
				{
					btn_Get.gameObject.SetActive(true);
				}
			}
		}
		else if (obj.GetType() == typeof(User_item) && (obj as User_item).BaseItem.type == 1)
		{
			Base_item bItem = (obj as User_item).BaseItem;
			//是否可以打开
			if (bItem.propertyData.Contains("open"))
			{
				string para = bItem.propertyData["open"].ToString();
				btn_OneKeyUse.gameObject.SetActive(true);
				btn_Use.gameObject.SetActive(true);
				btn_Get.gameObject.SetActive(false);
			}
			else if (bItem.propertyData.Contains("useType"))
			{
				string useType = bItem.propertyData["useType"].ToString();
				if (useType.Equals("box"))
				{
					btn_OneKeyUse.gameObject.SetActive(true);
					btn_Use.gameObject.SetActive(true);
				}
			}
			//是否可以使用
			else if (bItem.propertyData.Contains("jump"))
			{
				btn_Use.gameObject.SetActive(true);
			}
			//是否可以获得
			if (DataPort.getWay.GetData(cell.Data.award) != null)
			{
				if (MainController.instance == null)
				{
					btn_Get.gameObject.SetActive(false);
				}
				else
				{
					btn_Get.gameObject.SetActive(true);
				}

			}
		}
		else if (obj.GetType() == typeof(Base_equippet))
		{
			btn_Get.gameObject.SetActive(true);
		}
	}

	#region button event
	public void ClickOneKeyUse()
	{
		// Only User_item objects can be used; any other type makes this a no-op.
		if (objData.GetType() != typeof(User_item))
		{
			return;
		}
		User_item uItem = (objData as User_item);
		System.Collections.IDictionary propData = uItem.BaseItem.propertyData;
		if (propData.Contains("open"))
		{
			// One-key use calls UseItemOneKey, while ClickUse calls UseItemOneBox; both close the
			// tip in their callback.
			DataPort.item.UseItemOneKey(uItem.id,()=>
			{
				ClickClose();
			});
		}
		else if (propData.Contains("useType"))
		{
			string useType = propData["useType"].ToString();
			if (useType.Equals("box"))
			{
				DataPort.item.UseItemOneKey(uItem.id, () =>
				{
					ClickClose();
				});
			}
		}
	}

	public void ClickUse()
	{
		if (objData.GetType() != typeof(User_item))
		{
			return ;
		}
		User_item uItem = (objData as User_item);
		System.Collections.IDictionary propData = uItem.BaseItem.propertyData;
		if (propData.Contains("open"))
		{
			DataPort.item.UseItemOneBox(uItem.id, () =>
			{
				ClickClose();
			});
		}
		else if (propData.Contains("useType"))
		{
			string useType = propData["useType"].ToString();
			if (useType.Equals("box"))
			{
				DataPort.item.UseItemOneBox(uItem.id, () =>
				{
					ClickClose();
				});
			}
		}
		else if (propData.Contains("jump"))
		{
			// The tip closes before the jump target opens; "exp" first closes the bag if it is
			// open, and "pexp" does nothing further.
			ClickClose();
			btn_Use.gameObject.SetActive(true);
			string jump = propData["jump"].ToString();
			if (jump.Equals("exp"))
			{
				//在宠物界面，先关闭背包
				if (Panel_Bag.instance)
				{
					Panel_Bag.instance.OnClickClose();
				}
				MainController.OpenUI(UIResNames.HeroPet);
			}
			else if (jump.Equals("pexp"))
			{

			}
		}
	}

	public void ClickGet()
	{
		//获得途径
		if(cell.Data.strType=="pf"){
			Base_pet basePet=(cell.Data.originData as Base_pet);
			// The key gets a ":0" suffix, e.g. id 12 gives "pf_12:0", unlike the "pf_12" lookup in
			// setVo.
			string key="pf_"+basePet.id+":"+0;
			DataPort.tip.ViewGetWayTo(key);
		}else
		DataPort.tip.ViewGetWayTo(cell.Data.originData);
	
		// Closes the HeroUpExp and HeroPetFoster panels if they are open before hiding this tip.
		UIView view = UIViewManager.FindPanel(UIResNames.HeroUpExp);
		if(view != null)
		{
			MainController.CloseUI(UIResNames.HeroUpExp,true);
		}
		view = UIViewManager.FindPanel(UIResNames.HeroPetFoster);
		if(view != null)
		{
			MainController.CloseUI(UIResNames.HeroPetFoster,true);
		}
		ClickClose();
	}

	public void ClickClose()
	{
		UIViewSwitcher.LoadToState(null, UIResNames.TipUseGet, ViewState.Hide);
	}
	#endregion

	void OnDestroy()
	{
		if (cell)
		{
			cell.Clear();
		}
		cell = null;
		instance = null;
	}
}
