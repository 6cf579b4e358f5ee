/*
 * Shows a pet's or the main role's experience as a fill bar, a percent text and a level label,
 * optionally counting up toward a new total over several frames. UpdateUI turns the level-relative
 * exp into a cumulative total using the current level's threshold (exp2 for the role, pexp2 for
 * pets). The first call snaps curExp to that total; later calls only move tarExp. The coroutine
 * then steps curExp toward tarExp, while UpdateUIBaseExpNext finds the next-level row to size the
 * bar. Each crossed threshold plays a sound and fires UpLvCallBack. Non-role pets are clamped so
 * they never show a level above the role's.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;
using DarkTonic.MasterAudio;

public class HeroExpProg : UIDataController<User_pet>
{
    [SerializeField]
    private UISliderController sldExp;
    [SerializeField]
    private TextMeshProUGUI txtExpProg;
    [SerializeField]
    private TextMeshProUGUI txtLv;
    [SerializeField]
    private bool animate = true;
    /// <summary>
    /// -1 means not yet initialised: the first UpdateUI jumps straight to the total, later ones
    /// animate from the previous value.
    /// </summary>
    private int curExp = -1;
    private int tarExp = -1;
    /// <summary>
    /// expNext is the width of the next level's band; exp2Next is the cumulative total at which
    /// that level is reached.
    /// </summary>
    private int expNext = -1;
    private int exp2Next = -1;
    /// <summary>
    /// True when no table row up to PET_LV_MAX + 1 has a threshold above tarExp.
    /// </summary>
    public bool isExpFull = false;
    private bool isRole = false;
    /// <summary>
    /// Blocks a second coroutine from starting. OnDisable resets it because disabling the object
    /// stops running coroutines.
    /// </summary>
    public bool isAnimating = false;
    public Action UpLvCallBack;
    /// <summary>
    /// Cached next-level row; null forces UpdateUIBaseExpNext to look it up again.
    /// </summary>
    private Base_exp bExpNext;
    //npc升级/按钮置灰/经验显示
    public override void UpdateUI()
    {
        base.UpdateUI();
      
        Base_pet bPet = data.BasePet;
        isRole = data.IsRole();
        // Cumulative exp is the current level's threshold plus the exp held within the level, e.g.
        // threshold 300 and data.exp 40 give 340.
        Base_exp bExpCurr = DataPort.pet.ListBaseExp.Find(d => d.lv == data.lv);
        if (curExp == -1)
        {
            curExp = (isRole ? bExpCurr.exp2  : bExpCurr.pexp2) + data.exp;
            tarExp = curExp;
        }
        else
        {
            tarExp = (isRole ? bExpCurr.exp2 : bExpCurr.pexp2) + data.exp;
        }
        // Cleared so the next-level row is recomputed for the new totals.
        bExpNext = null;
        if (animate)
        {
            StartCoroutine(UpdateUIProgressRoutine());
        }
        else
        {
            curExp = tarExp;
            UpdateUIBaseExpNext();
            
        }
        isExpFull = DataPort.pet.ListBaseExp.Find(d => isRole ? (d.exp2 > tarExp && d.lv <= GameConfig.PET_LV_MAX + 1) : (d.pexp2 > tarExp && d.lv <= GameConfig.PET_LV_MAX + 1)) == null;
    }

    private void OnDisable()
    {
        isAnimating = false;
    }

    public int CurExp {
        get { return curExp; }
    }

    private IEnumerator UpdateUIProgressRoutine()
    {
        // A call made while already animating only changed tarExp, which the running loop picks
        // up.
        if (isAnimating)
        {
            yield break;
        }
        isAnimating = true;

        int interval = 1; //递增数值，可通过修改interval来调整增加的速度
        while (true)
        {
            UpdateUIBaseExpNext();
            if (bExpNext == null)
            {
                break;
            }
            // Each step is a tenth of the current band, so a level fills in about ten frames;
            // expNext 250 gives 25 per frame, and bands under 10 give 0, which falls back to 1.
            interval = expNext / 10;
            interval = interval == 0 ? 1 : interval;
            if (curExp >= tarExp)
            {
                break;
            }
            // The last step is clamped so curExp lands exactly on tarExp.
            curExp += curExp + interval >= tarExp ? tarExp - curExp : interval;
            // Reaching the level threshold clears the cached row, so the next iteration moves on
            // to the following level.
            if (curExp >= exp2Next)
            {
                bExpNext = null;
				MasterAudio.PlaySound("HeroExpUp");
                if (UpLvCallBack != null)
                {
                    UpLvCallBack();
                }
            }
            yield return null;
        }
        isAnimating = false;
        yield return null;
    }

    private void UpdateUIBaseExpNext()
    {
        if (bExpNext == null)
        {
            // Takes the first row in list order whose threshold exceeds curExp, limited to
            // PET_LV_MAX + 1; none means the cap is reached.
            bExpNext = DataPort.pet.ListBaseExp.Find(d => isRole ? (d.exp2 > curExp && d.lv <= GameConfig.PET_LV_MAX + 1) : (d.pexp2 > curExp && d.lv <= GameConfig.PET_LV_MAX + 1));
            if (bExpNext == null)
            {
                SetMaxUI();
                return;
            }
            Base_exp bExp = DataPort.pet.ListBaseExp.Find(d => d.lv == GameConfig.PET_LV_MAX);
            // At the max level, full means reaching that row's threshold plus its band.
            bool bExpMax = isRole ? curExp >= bExp.exp2 + bExp.exp : curExp >= bExp.pexp2 + bExp.pexp;
            if (bExpMax)
            {
                SetMaxUI();
                return;
            }
        }

        expNext = isRole ? bExpNext.exp : bExpNext.pexp;
        exp2Next = isRole ? bExpNext.exp2 : bExpNext.pexp2;
        if (txtLv != null)
        {
            // The next row's level minus one is the level currently held.
            txtLv.text = Language.Get("Hero01") + ((bExpNext.lv - 1));
        }
        switch (VersionInit.Instance.versionVo.heroAddExpType) {
            case VersionEnum.HeroAddExpType.Off:
                // Progress within the band, e.g. exp2Next 600, expNext 200, curExp 500 gives (500
                // - 400) / 200 = 0.5, shown as 50%.
                sldExp.fillAmount = 1f * (curExp - (exp2Next - expNext)) / (1f * expNext);
                txtExpProg.text = Language.Get("U115") + (int)(sldExp.fillAmount * 100) + "%";
                break;
            case VersionEnum.HeroAddExpType.On:
                if(isRole) {
                    sldExp.fillAmount = 1f * (curExp - (exp2Next - expNext)) / (1f * expNext);
                    txtExpProg.text = Language.Get("U115") + (int)(sldExp.fillAmount * 100) + "%";
                    } else {
                    if(bExpNext != null) {
                        // For pets with this mode on, a non-"0" Cost entry for the pet's career
                        // shows the bar as full with the H06 text.
                        if(bExpNext.Cost[data.BasePet.career] != "0") {
                            sldExp.fillAmount = 1f;
                            txtExpProg.text = Language.Get("H06");
                            } else {
                            sldExp.fillAmount = 1f * (curExp - (exp2Next - expNext)) / (1f * expNext);
                            txtExpProg.text = Language.Get("U115") + (int)(sldExp.fillAmount * 100) + "%";
                            }
                        }
                    }
                break;
            }
        if (!isRole)
        {
            CheckLvMax();
        }
    }
    void SetMaxUI()
    {
        sldExp.fillAmount = 1f;
        txtExpProg.text = Language.Get("H06");
        if (txtLv != null && txtLv != null)
        {
            txtLv.text = Language.Get("Hero01") + GameConfig.PET_LV_MAX.ToString();
        }
    }

    //不让升级人物升级到比绿方高一级，和npc升级一样叠加自动和经验条满按钮置灰
    private void CheckLvMax()
    {
        // If the shown pet level would pass the role's level, the pet's exp is set to one below
        // the threshold of role level + 1. For example, with the role at level 10, a level-11
        // threshold of 5000 and the pet's current threshold at 4000, data.exp becomes 999 and the
        // total becomes 4999. Setting isAnimating makes later coroutine starts exit at once.
        if ((bExpNext.lv - 1) > DataPort.user.Role.lv)
        {
            Base_exp bExp = DataPort.pet.ListBaseExp.Find(d => d.lv == data.lv);
            Base_exp bExpNew = DataPort.pet.ListBaseExp.Find(d => d.lv == DataPort.user.Role.lv + 1);
            data.exp = (bExpNew.pexp2 - bExp.pexp2) - 1;
            tarExp = curExp = (bExpNew.pexp2 - 1);
            isAnimating = true; //npc不需要动画
            bExpNext = null;
            UpdateUIBaseExpNext();
        }
    }
    
    /// <summary>
    /// Computes a pet's level from its cumulative pet exp using pexp2 columns only, independent of
    /// the stored lv.
    /// </summary>
    public int GetCurLv(User_pet _userPet){
        Base_exp _bExpCurr = DataPort.pet.ListBaseExp.Find(d => d.lv == _userPet.lv);
        int _curExpGet = (_bExpCurr.pexp2) + _userPet.exp;
        var _bExpNaxt = DataPort.pet.ListBaseExp.Find(d => d.pexp2 > _curExpGet && d.lv <= GameConfig.PET_LV_MAX + 1);
        if (_bExpNaxt == null)
        {
            return GameConfig.PET_LV_MAX;
        }
        else
        {
            return _bExpNaxt.lv - 1;
        }
    }
}
