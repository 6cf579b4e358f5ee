/*
 * Confirms an equipment decomposition. TipForgeDecomposeConfirmVo carries the chosen cells and
 * callbacks through UIViewPipeline, and the controller fetches it after showing and lists each
 * entry as a TipMaterialCell. Confirm runs the confirm callback once and closes the view; cancel
 * only closes it. DecompRemider totals the gold, crystal and dust a selection yields as a text.
 * Destruction clears the vo's list and callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;



public class TipForgeDecomposeConfirmVo
{
    public List<CommonCellData> data;
    public System.Action OnConfirm;
    public System.Action OnCancel;

    public TipForgeDecomposeConfirmVo()
    {
    }

    /// <summary>
    /// Drops the list and both callbacks so nothing they reference stays held after the view goes.
    /// </summary>
    public void clear()
    {
        data = null;
        OnCancel = null;
        OnConfirm = null;
    }
}
public class TipForgeDecomposeConfirmController : GridDataListController<CommonCellData>
{
    public System.Action OnConfirm;
    public System.Action onCancel;
    [SerializeField]
    private Text txtReminder;

    private TipForgeDecomposeConfirmVo vo;
    List<string> listAwards = new List<string>();
    void Start()
    {
    }

    void Update()
    {
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        CallAfterEnterState();
    }
    public void CallAfterEnterState()
    {
        // Expects the pipeline entry under this key to be a TipForgeDecomposeConfirmVo; dataList
        // is set before Reload so the cells are built from it.
        vo = UIViewPipeline.Get("TipForgeDecomposeConfirm", false) as TipForgeDecomposeConfirmVo;
        dataList = vo.data;
        Reload();
    }
    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
        TipMaterialCell tmc = cell.GetComponent<TipMaterialCell>();
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        TipMaterialCell tmc = cell.GetComponent<TipMaterialCell>();
        CommonCellData data = dataList[i];
        tmc.Data = data;
        // Each cell shows its data with the selected count reset to zero.
        tmc.SetSelectNumber(0);
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        if (OnConfirm!=null)
        {
            OnConfirm = null;
        }
        if (onCancel!=null)
        {
            onCancel = null;
        }
        vo.clear();
        vo = null;
    }
    /// <summary>
    /// 执炼提示
    /// </summary>
    private string DecompRemider()
    {
        int coin = 0;
        int stone = 0;
        float ecoin = 0;
        string reminder = string.Empty;
        float pcoin = 0;
        stone = 0;
        Dictionary<string, int> dctAwardItem = new Dictionary<string, int>();
        foreach (CommonCellData cellData in dataList)
        {
            pcoin = 0;
            int exp = 0;
            User_equip eData = cellData.originData as User_equip;
            Base_equip_lv elevel = eData.BaseEquipLv;
            int lv = eData.lv - 1;
            // Sums a geometric series of per-level coin costs up to lv = level - 1, so coe must
            // differ from 1. Example: coin 100, coe 2, level 3 gives lv 2 and 100*(1-4)/(1-2) =
            // 300, which is 100 + 200.
            pcoin += elevel.coin * (1 - Mathf.Pow(elevel.coe, lv)) / (1 - elevel.coe);
            exp = eData.energy;
            // Refined equipment adds the coin of every refine row of its quality up to rank - 1,
            // plus exp2 of the row at exactly rank - 1.
            if (eData.rank > 0)
            {
                Base_equip_refine refine = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_equip_refine>("base_equip_refine", "`rank`=" + (eData.rank - 1) + " AND `quality`=" + eData.BaseEquip.quality, string.Empty);
                List<Base_equip_refine> listr = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip_refine>("base_equip_refine", "`rank`<=" + (eData.rank - 1) + " AND `quality`=" + eData.BaseEquip.quality, string.Empty);
                listr.ForEach(delegate(Base_equip_refine data)
                {
                    pcoin += data.coin;
                });
                exp += refine.exp2;
            }
            // Returns 75% of the experience, truncated: 1000 becomes 750.
            exp = (int)(exp * 0.75f);
            List<Base_item> listItem = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + BaseIDSet.ITEM_EQUIP_REFINE_DUST.ToString(",") + ")", "`id` DESC");
            // Converts the experience into dust greedily, in descending id order, taking as many
            // whole items as fit and passing the rest on. If the first item's exp is 500 and the
            // next is 100, then 750 gives 1 and 2 items with 50 left unconverted.
            for (int j = 0; j < listItem.Count; j++)
            {
                if (!string.IsNullOrEmpty(listItem[j].property))
                {
                    LitJson.JsonData jd = LitJson.JsonMapper.ToObject(listItem[j].property);
                    if (jd.Keys.Contains("exp"))
                    {
                        int itemExp = (int)jd["exp"];
                        int dustCount = exp / itemExp;
                        exp -= dustCount * itemExp;
                        if (dustCount > 0)
                        {
                            string key = "i_" + listItem[j].id;
                            // Dust counts add up per "i_<id>" key across all selected equipment.
                            if (!dctAwardItem.ContainsKey(key))
                            {
                                dctAwardItem.Add(key, dustCount);
                            }
                            else
                            {
                                dctAwardItem[key] += dustCount;
                            }
                        }
                    }
                }

            }
            ecoin += pcoin;
            stone += elevel.stone;
        }
        // The 75% cut on coin is applied once to the total, then truncated.
        coin = (int)(ecoin * 0.75f);
        // The gold part is left out when it is zero, while the crystal part is always added.
        reminder = coin> 0 ? "gold:"+coin + ", " : string.Empty;
        reminder+="cristal:" + stone + ", ";
        string list = string.Empty;
        foreach (string key in dctAwardItem.Keys)
        {
            list+=LanguageKit.GetLabel(key) + ":" + dctAwardItem[key] + ", ";
        }
        reminder += list;
        if (reminder.Length>0)
        {
            // Removes the trailing ", " left by the last appended part.
            reminder = reminder.Remove(reminder.Length -2);
        }
        return  reminder ;
    }
    /// <summary>
    /// 确定
    /// </summary>
    public void OnClickBtnConfirm()
    {
        if (vo.OnConfirm != null)
        {
            vo.OnConfirm();
            // The callback is cleared after running, so it fires at most once.
            vo.OnConfirm = null;
        }
        MainController.CloseUI(   "TipForgeDecomposeConfirm"  );
    }
    /// <summary>
    /// 取消
    /// </summary>
    public void OnClickBtnCancel()
    {
        MainController.CloseUI(   "TipForgeDecomposeConfirm"  );
    }
}
