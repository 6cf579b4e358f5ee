/*
 * Shared base for personal science cells; it holds the click callback, the current and next-level
 * rows, and the costs.
 */
using UnityEngine;
using System;

public class GuildSciencePersonalBaseCell : UIDataController<GuildSciencePersonalCellVo> {
    public Action<int, Vector3> OnClickBtnAct;

    protected Base_science_person_lv bspLvNext;
    protected Base_science_person bsp;
    protected int cost_strengthen;
    protected int cost_coin;

    public virtual void OnDestroy() {
        OnClickBtnAct = null;
    }

    /// <summary>
    /// Null text gives an empty string; otherwise every #pa# and #pm# is replaced.
    /// </summary>
    protected virtual string formatString(string data, string spa = "", string spm = "") {
        return data?.Replace("#pa#", spa)?.Replace("#pm#", spm) ?? string.Empty;
    }

    public virtual bool IsCanUpgrade() {
        return true;
    }
}
