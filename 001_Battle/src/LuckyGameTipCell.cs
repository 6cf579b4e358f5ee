/*
 * Shows one award in a CommonCell and, for types 2 and 3, an effect prefab under trans_fx.
 * UpdateUI reuses the cell when it exists and destroys the previous effect before choosing a new
 * one. OnDestroy clears the cell and the effect.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class LuckyGameTipCell : UIViewController<LuckyGameTipCellVo> {	
	[SerializeField] RectTransform trans_cell;
	[SerializeField] RectTransform trans_fx;
    GameObject fx_eff;
    public CommonCell cell;
    [SerializeField] GameObject[] pref_fx;
    public override void UpdateUI () {
		base.UpdateUI();
        if (cell == null) {
            cell = CommonCell.Create(trans_cell, new CommonCellData(Data.award));
        } else {
            cell.Data = new CommonCellData(Data.award);
        }
        if (fx_eff != null) {
            Destroy(fx_eff.gameObject);
            fx_eff = null;
        }
        switch (Data.type) {
            case 2:
            case 3:
                // Types at or past the prefab count clamp to the last prefab, so with two prefabs
                // both type 2 and type 3 use index 1.
                int index = Data.type >= pref_fx.Length ? pref_fx.Length - 1 : (data.type);
                fx_eff = GameObject.Instantiate(pref_fx[index]);
                fx_eff.transform.SetParent(trans_fx, false);
                break;
        }
    }
    void OnDestroy() {
        if (cell != null) cell.Clear();
        cell = null;
        if (fx_eff != null)
        {
            Destroy(fx_eff.gameObject);
            fx_eff = null;
        }
    }
    public void OnClickConfirm() {
	}
}
public class LuckyGameTipCellVo {
	public string award;	
    public int type;
}
