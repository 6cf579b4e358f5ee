/*
 * Equipment master refine page. It takes the equip list from the pipeline before showing and finds
 * the lowest-ranked equip. It then builds one progress cell per equip, all sharing the next refine
 * threshold, and shows the current and next master bonus. Master level is the lowest rank divided,
 * rounding down, by the configured refine range, capped at the configured maximum. Cells and their
 * data objects are pooled by index and reused across updates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipRefineController : UIViewController<List<User_equip>>
{

    [SerializeField]
    EquipRefineCell pref;
    [SerializeField]
    Text txtCurrentStrengerEquip;
    [SerializeField]
    Transform viewContent;

    [SerializeField]
    GameObject prop;
    [SerializeField]
    GameObject propComplete;
    [SerializeField]
    Text txtCurrentEquipLv;
    [SerializeField]
    Text txtCurrentEquipPro;
    [SerializeField]
    Text txtNextEquipLv;
    [SerializeField]
    Text txtNextEquipPro;//下一等级属性

    [SerializeField]
    GameObject txtMin;//是否到最小值的文字

    /// <summary>
    /// Keeps its previous value when no lowest equip is found.
    /// </summary>
    private int lowLevel;//身上所有装备最低级


    private List<EquipRefineCell> listCell;//缓存
    private List<EquipRefineCellVo> listCellVo;

    int equipMasterRefineRange;
    int equipMasterRefineLvMax;

    [SerializeField]
    GameObject obj_After;//next适应这个
    [SerializeField]
    GameObject obj_before;
    [SerializeField]
    GameObject obj_next;//初始值
    EquipMasterType emt = EquipMasterType.refine;//精练

    protected override void Awake()
    {
        base.Awake();
        // Range and maximum master level come from config once, in Awake, and are used by every
        // calculation below.
        equipMasterRefineRange = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
        equipMasterRefineLvMax = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineLvMax);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnBeforeShow()
    {
        // Replaces Data with the list stored under "EquipMaster" and does not call the base
        // method.
        Data = UIViewPipeline.Get("EquipMaster", false) as List<User_equip>;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        User_equip equip = DataPort.equip.GetLowLevelEquip(Data, (int)EquipEnum.XL);
        if (equip != null)
        {
            lowLevel = equip.rank;
        }
        CreateCellVo();//创建一个缓存装备cell vo的list存储
        UpdateCell();

        UpdateText();
    }
    private void UpdateText()
    {
        // Next threshold for the label: lowLevel 25 with range 10 gives 25/10 = 2, next level 3,
        // shown as 30.
        int nextLv = GetNextLv(lowLevel) * equipMasterRefineRange;
        txtCurrentStrengerEquip.text = Language.Get(Language.LanKeys.Equip_SameLvAll, nextLv.ToString());
        if (AllEquipAttachMinLevel(Data, (int)emt))
        {
            txtMin.SetActive(false);
            int maxRefineLv = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_REFINE_LV_MAX);//精练最大值
            // This compares against EQUIP_REFINE_LV_MAX, a different config value from
            // equipMasterRefineLvMax.
            if (lowLevel != maxRefineLv)
            {
                obj_before.SetActive(true);
                obj_After.SetActive(true);
                propComplete.SetActive(false);
                obj_next.SetActive(true);
                // Current master level rounds down: rank 25 with range 10 gives level 2, and
                // targetLv gives 3.
                int curLv = lowLevel / equipMasterRefineRange;
                int targetLv = GetNextLv(lowLevel);
                //soul
                Property curSoulProp = Formula.Formula_equipMasterRefineProperty(curLv * equipMasterRefineRange);
                txtCurrentEquipLv.text = Language.Get(Language.LanKeys.Equip_RefineSoulLv, curLv.ToString());//目前强化等级
                txtCurrentEquipPro.text = curSoulProp.ToStringArray(":", false).ToString("\n");//属性
                //next
                Property nextSoulProp = Formula.Formula_equipMasterRefineProperty(targetLv * equipMasterRefineRange);
                txtNextEquipPro.text = nextSoulProp.ToStringArray(":", false).ToString("\n");//属性
                txtNextEquipLv.text = Language.Get(Language.LanKeys.Equip_RefineSoulLv, targetLv.ToString());//下一强化等级
            }
            else
            {
                // At the maximum only the current block is shown, holding the bonus for range *
                // equipMasterRefineLvMax.
                obj_before.SetActive(true);
                obj_After.SetActive(false);
                obj_next.SetActive(false);
                propComplete.SetActive(true);
                Property nextSoulProp = Formula.Formula_equipMasterRefineProperty(equipMasterRefineRange * equipMasterRefineLvMax);
                txtCurrentEquipPro.text = nextSoulProp.ToStringArray(":", false).ToString("\n");//属性
                txtCurrentEquipLv.text = Language.Get(Language.LanKeys.Equip_RefineSoulLv, GetNextLv(lowLevel).ToString());//目前强化等级

            }

        }
        else
        {
            // Below the first threshold there is no current bonus; the next block shows level 1,
            // whose bonus is computed from exactly one range.
            int targetLv = 1;
            Property nextSoulProp = Formula.Formula_equipMasterRefineProperty(equipMasterRefineRange);
            txtCurrentEquipLv.text = string.Empty;
            txtNextEquipLv.text = Language.Get(Language.LanKeys.Equip_RefineSoulLv, targetLv.ToString()); //下一强化等级
            txtCurrentEquipPro.text = string.Empty;
            txtNextEquipPro.text = nextSoulProp.ToStringArray(":", false).ToString("\n");//属性
            obj_After.SetActive(true);
            obj_before.SetActive(true);
            obj_next.SetActive(true);
            propComplete.SetActive(false);
            txtMin.SetActive(true);


        }

    }

    /// <summary>
    /// 获得属性
    /// </summary>
    private Property GetDataProperty(int type, int career)
    {
        Property p = new Property();
        string str = "type=" + type;
        // Takes the first base_equip_master row matching the type and loads its JSON property into
        // the new Property.
        Base_equip_master bse = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_equip_master>("base_equip_master", str, string.Empty);
        p.InitValueFromJson(bse.property);
        return p;
    }



    private bool AllEquipAttachMinLevel(List<User_equip> listUE, int type)
    {
        // False for an empty list, when no lowest equip is found, or when its rank is below one
        // range. Rank 9 with range 10 gives 0, so the result is false.
        if (listUE.Count == 0)
        {
            return false;
        }
        User_equip user_equip = DataPort.equip.GetLowLevelEquip(listUE, type);
        if (user_equip == null)
        {
            return false;
        }

        if (user_equip.rank / equipMasterRefineRange == 0)//等级不够
        {
            return false;
        }
        return true;
    }

    private int GetNextLv(int lowLevel)
    {
        int temp = lowLevel / equipMasterRefineRange;
        // One above the current master level, capped at the maximum: with a maximum of 5 and
        // lowLevel 57, 5 + 1 = 6 becomes 5.
        return temp + 1 > equipMasterRefineLvMax ? equipMasterRefineLvMax : temp + 1;
    }

    private void CreateCellVo()
    {
        if (listCellVo == null)
        {
            listCellVo = new List<EquipRefineCellVo>();
        }
        for (int i = 0; i < Data.Count; i++)
        {
            EquipRefineCellVo item;
            // Entries are reused by index; extra entries are removed when Data gets
            // shorter.
            if (i >= listCellVo.Count)
            {
                item = new EquipRefineCellVo();
                listCellVo.Add(item);
            }
            else
            {
                item = listCellVo[i];
            }
            item.uEquip = Data[i];
            // Every cell gets the same target, the next master threshold, taken from the lowest
            // equip.
            item.minLv = GetNextLv(lowLevel) * equipMasterRefineRange;
        }
        if (listCellVo.Count > Data.Count)
        {
            listCellVo.RemoveRange(Data.Count, listCellVo.Count - Data.Count);
        }
    }
    private void UpdateCell()
    {
        if (listCell == null)
        {
            listCell = new List<EquipRefineCell>();
        }
        for (int i = 0; i < listCellVo.Count; i++)
        {
            EquipRefineCell item;
            // Cells are created only when needed and reused by index; extra cells from a longer
            // list are hidden.
            if (i >= listCell.Count)
            {
                // Placed under viewContent with worldPositionStays false, so the prefab keeps its
                // local layout.
                item = Object.Instantiate(pref);
                item.transform.SetParent(viewContent, false);
                listCell.Add(item);
            }
            else
            {
                item = listCell[i];
            }
            item.gameObject.SetActive(true);
            item.Data = listCellVo[i];
        }
        for (int i = listCellVo.Count; i < listCell.Count; i++)
        {
            listCell[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 删除所有显示的cell
    /// </summary>
    private void Destroy()
    {
        if (listCell != null)
        {
            listCell.Clear();
        }
        listCell = null;
        if (listCellVo != null)
        {
            listCellVo.Clear();
        }
        listCellVo = null;
    }

}
