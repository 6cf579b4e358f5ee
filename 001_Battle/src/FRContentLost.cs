/*
 * Handles the shortcut buttons on the defeat panel and, on the first loss, a teaching tip. Each
 * handler refuses while a teaching step is active and shows a system message instead. Otherwise it
 * hands a result state to FightResult.OnResultBtn.
 */
using Battle;
using M;
using M.Common;
using UnityEngine;

public class FRContentLost : FRContent
{
    private static System.Action bmr;

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        if (GameInfo.isFirstLost)
        {
            // Once the Fight asset has loaded, the TipTeach prefab is fetched from the fight/ui
            // bundle and set to FirstLost. It is then instantiated and placed under the fight UI
            // without keeping its world position.
            AppLoad.LoadAsset("fight/ui", "Fight", () =>
            {
                TeachTip tip = LoadManager.GetBundleAsset<GameObject>("fight/ui", "TipTeach").GetComponent<TeachTip>();
                tip.SetData(TeachTipType.FirstLost);
                tip = Instantiate(tip);
                tip.transform.SetParent(InGameManager.I.fightEntrance.fightUI.transform, false);
            });
        }      
    }

    public void OnClickGetHero()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44022), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Card);
    }

    public void OnClickEquip()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44023), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Equip);
    }

    public void OnClickHero()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44024), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Hero);
    }

    public void OnClickShop()
    {
        if (TeachStepManage.IsTeach())
        {
            DataPort.tip.ViewSys(Language.Get(44025), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Shop);
    }

    public void OnClickRune() {
        // Rune and God also require the matching function to be open in OpenFunc; one message
        // covers both reasons for refusing.
        if (TeachStepManage.IsTeach() || !OpenFunc.IsOpen(BtnFuncCellType.y英雄)) {
            DataPort.tip.ViewSys(Language.Get(44026), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Rune);
    }

    public void OnClickGod() {
        if (TeachStepManage.IsTeach() || !OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵)) {
            DataPort.tip.ViewSys(Language.Get(44027), false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.God);
    }
}
