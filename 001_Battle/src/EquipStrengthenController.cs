/*
 * Shows the strengthen master tier for a list of equipment. The list is pulled from the
 * "EquipMaster" pipeline entry before showing. UpdateUI finds the lowest strengthen level,
 * rebuilds one cell per equipment with the level needed for the next tier, and fills in the
 * current and next tier bonuses. A tier is the lowest level divided by a configured range, capped
 * at a configured maximum; both values are read once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipStrengthenController : UIViewController<List<User_equip>>
{
    [SerializeField]
    private EquipStrengthenCell pref;
    [SerializeField]
    private Text txtCurrentStrengerEquip;
    [SerializeField]
    private Transform viewContent;
    [SerializeField]
    private GameObject propComplete;
    [SerializeField]
    private Text txtCurrentEquipLv;
    [SerializeField]
    private Text txtCurrentEquipPro;
    [SerializeField]
    private Text txtNextEquipLv;
    [SerializeField]
    private Text txtNextEquipPro;
    [SerializeField]
    private GameObject txtMin;
    [SerializeField]
    private GameObject obj_After;
    [SerializeField]
    private GameObject obj_before;
    [SerializeField]
    private GameObject obj_next;

    EquipMasterType emt;
    /// <summary>
    /// Keeps its previous value (0 at first) when GetLowLevelEquip returns null.
    /// </summary>
    int lowLevel;
    List<EquipStrengthenCell> listCell;
    List<EquipStrengthenCellVo> listCellVo;

    int equipmasterStrengthenRange;//每次转职升级培养装备强化等级
    int equipmasterStrengthenLvMax;//装备强化开放等级

    protected override void Awake()
    {
        base.Awake();
        // Every tier calculation below divides by the range or clamps to the maximum, so a range
        // of 0 would throw DivideByZeroException.
        equipmasterStrengthenRange = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange);
        equipmasterStrengthenLvMax = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenLvMax);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    protected override void OnBeforeShow()
    {
        // Fetches the equipment list before UpdateUI runs.
        Data = UIViewPipeline.Get("EquipMaster", false) as List<User_equip>;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        // lowLevel must be set before CreateCellVo and UpdateText, because both derive the tier
        // target from it.
        User_equip ue = DataPort.equip.GetLowLevelEquip(Data, (int)EquipEnum.QH);
        if (ue != null)
        {
            lowLevel = ue.lv;
        }

        CreateCellVo();
        UpdateCell();
        UpdateText();
    }

    void UpdateText()
    {
        //升级到下一个阶级需要所有装备都强化到10/20/30/40
        int needLvCompleteNextLv = GetNextLv(lowLevel) * equipmasterStrengthenRange;
        // Level target for the next tier. For example, with range 10 and lowest level 23, rank is
        // 2, the next tier is 3 and the target is 30.
        txtCurrentStrengerEquip.text = Language.Get(12069, new string[] { needLvCompleteNextLv.ToString() });


        // The tier display applies only once the lowest equipment reaches at least one full range.
        // Otherwise tier 1 is shown as the next goal and txtMin is visible.
        if (AllEquipAttachMinLevel(Data, (int)emt))
        {
            txtMin.SetActive(false);

            int level_max = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX);


            // Compares against the global equipment level cap from EQUIP_LV_MAX, not against the
            // tier cap.
            if (lowLevel != level_max)//训练阶级等级未到最大值
            {
                obj_before.SetActive(true);
                obj_After.SetActive(true);
                propComplete.SetActive(false);
                obj_next.SetActive(true);

                // For example, with range 10 and lowLevel 37, rank 3 shows the bonus at level 30
                // and nextRank 4 shows the bonus at level 40.
                int rank = lowLevel / equipmasterStrengthenRange;
                int nextRank = GetNextLv(lowLevel);

                Property p = Formula.Formula_equipMasterStrengthenProperty(rank * equipmasterStrengthenRange);
                txtCurrentEquipLv.text = Language.Get(12070, new string[] { rank.ToString() });
                txtCurrentEquipPro.text = p.ToStringArray().ToString("\n");
                Property pNext = Formula.Formula_equipMasterStrengthenProperty(nextRank * equipmasterStrengthenRange);
                txtNextEquipPro.text = pNext.ToStringArray().ToString("\n");
                txtNextEquipLv.text = Language.Get(12070, new string[] { nextRank.ToString() });
            }
            else
            {
                obj_before.SetActive(true);
                obj_After.SetActive(false);
                obj_next.SetActive(false);

                propComplete.SetActive(true);
                // Only the final tier bonus (range times the tier cap) is shown. The label uses
                // GetNextLv, which never exceeds equipmasterStrengthenLvMax.
                Property p = Formula.Formula_equipMasterStrengthenProperty(equipmasterStrengthenRange * equipmasterStrengthenLvMax);
                txtCurrentEquipPro.text = p.ToStringArray().ToString("\n");
                txtCurrentEquipLv.text = Language.Get(12070, new string[] { GetNextLv(lowLevel).ToString() });
            }

        }
        else//没有达到最小值
        {
            // Below the first tier, the current side is blanked and the next side shows tier 1
            // with the bonus for one range of levels.
            int rank = 1;
            Property p = Formula.Formula_equipMasterStrengthenProperty(equipmasterStrengthenRange);

            txtCurrentEquipLv.text = string.Empty;
            txtNextEquipLv.text = Language.Get(12070, new string[] { rank.ToString() });

            txtCurrentEquipPro.text = string.Empty;
            txtNextEquipPro.text = p.ToStringArray().ToString("\n");

            obj_After.SetActive(true);
            obj_before.SetActive(true);
            obj_next.SetActive(true);
            propComplete.SetActive(false);

            txtMin.SetActive(true);

        }
    }

    /// <summary>
    /// Reads the first base_equip_master row whose type matches and parses its property JSON into a
    /// Property.
    /// </summary>
    Property GetDataProperty(int type, int career)
    {
        Property prop = new Property();
        string sqlWhere = "type=" + type;
        Base_equip_master bpt = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_equip_master>("base_equip_master", sqlWhere, string.Empty);
        prop.InitValueFromJson(bpt.property);
        return prop;
    }


    /// <summary>
    /// 是否所有装备达到最低等级
    /// </summary>
    /// <param name="listUE"></param>
    /// <param name="type">装备种类</param>
    /// <returns></returns>
    bool AllEquipAttachMinLevel(List<User_equip> listUE, int type)
    {
        // An empty list, or no lowest equipment found, counts as not reaching the minimum.
        if (listUE.Count == 0)
        {
            return false;
        }
        User_equip ue = DataPort.equip.GetLowLevelEquip(listUE, type);
        if (ue == null)
        {
            return false;
        }

        //装备强化10/20/30/40
        //未到达10级不显示下一阶信息
        if (ue.lv / equipmasterStrengthenRange == 0)
        {
            // Integer division gives 0 for any level below the range; for example, range 10 and
            // level 9 give 0, so this returns false.
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the tier after the current one, clamped. With range 10 and max 4, level 25 gives 3.
    /// Level 45 gives rank 4, and 4 plus 1 is clamped to 4.
    /// </summary>
    int GetNextLv(int lowLevel)
    {
        int rank = lowLevel / equipmasterStrengthenRange;

        return rank + 1 > equipmasterStrengthenLvMax ? equipmasterStrengthenLvMax : rank + 1;
    }

    void CreateCellVo()
    {
        if (listCellVo == null)
        {
            listCellVo = new List<EquipStrengthenCellVo>();
        }
        for (int i = 0; i < Data.Count; i++)
        {
            EquipStrengthenCellVo vo;
            // Existing view objects are reused and new ones appended only while the list is
            // shorter than Data; extra entries from a longer earlier list are dropped below.
            if (i >= listCellVo.Count)
            {
                vo = new EquipStrengthenCellVo();
                listCellVo.Add(vo);
            }
            else
            {
                vo = listCellVo[i];
            }
            vo.uEquip = Data[i];
            // Every cell gets the same target: the level needed for the next tier.
            vo.minLv = GetNextLv(lowLevel) * equipmasterStrengthenRange;
        }
        if (listCellVo.Count > Data.Count)
        {
            listCellVo.RemoveRange(Data.Count, listCellVo.Count - Data.Count);
        }
    }

    void UpdateCell()
    {
        if (listCell == null)
        {
            listCell = new List<EquipStrengthenCell>();
        }
        for (int i = 0; i < listCellVo.Count; i++)
        {
            EquipStrengthenCell cell;
            // Cells grow to match listCellVo; extra cells are hidden when the count
            // shrinks.
            if (i >= listCell.Count)
            {
                cell = Instantiate<EquipStrengthenCell>(pref);
                cell.transform.SetParent(viewContent, false);
                listCell.Add(cell);
            }
            else
            {
                cell = listCell[i];
            }
            cell.gameObject.SetActive(true);
            cell.Data = listCellVo[i];
        }
        for (int i = listCellVo.Count; i < listCell.Count; i++)
        {
            listCell[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears and nulls both lists; the cell GameObjects themselves are not destroyed here.
    /// </summary>
    void Destroy()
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
