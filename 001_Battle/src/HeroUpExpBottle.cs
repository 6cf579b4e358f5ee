/*
 * Drives one experience-bottle slot, wrapping the bottle item in a cell. While the cell is held,
 * one bottle is consumed every 0.05 seconds: its "pexp" value is added to the pet's exp and the
 * owner is notified through onAddExp. A press released before 0.3 seconds still consumes one
 * bottle. A level-up reported by HeroUpExpController pauses consumption for 0.5 seconds, and
 * reaching the level cap stops it with a tip.
 */
using DarkTonic.MasterAudio;
using System;
using System.Collections;
using UnityEngine;

public class HeroUpExpBottle : UIDataController<User_item>
{
    public Action<HeroUpExpBottle> onAddExp;

    public Action OnMaxLv;

    [SerializeField]
    private GameObject objAdd;

    private CommonCell cell;

    public User_pet userPet;

    private bool adding;

    private bool isDelayAdd;

    /// <summary>
    /// Set only for a short tap, so that a pending level-up flag is cleared and the tap's bottle is
    /// still consumed instead of waiting 0.5 seconds.
    /// </summary>
    private bool isJumpCheckLv;

    public override void UpdateUINull()
    {
        this.objAdd.SetActive(true);
    }

    public override void UpdateUI()
    {
        this.objAdd.SetActive(false);
        this.cell = CommonCell.Create(base.transform, this.data);
        this.cell.onPointerDown = new Action<CommonCell>(this.OnStartAddExp);
        this.cell.onPointerUp = new Action<CommonCell>(this.OnEndAddExp);
    }

    private void OnDestroy()
    {
        this.onAddExp = null;
        this.OnMaxLv = null;
        if (this.cell != null)
        {
            this.cell.Clear();
        }
    }

    private void OnStartAddExp(CommonCell c)
    {
        // Presses are ignored while the exp bar is still animating or a hold is already running.
        if (this.userPet == null || this.adding || (HeroUpExpController.Instance != null && HeroUpExpController.Instance.expProg.isAnimating))
        {
            return;
        }
        base.Invoke("delayAdd", 0.3f);
    }

    private void delayAdd()
    {
        this.adding = true;
        this.isDelayAdd = true;
        base.StartCoroutine(this.RequestRoutine());
    }

    private void OnEndAddExp(CommonCell c)
    {
        this.StopAddExp();
        WeakTip.onClickBtnNext(c.gameObject, "ExpWater");
    }

    /// <summary>
    /// OnMaxLv is raised on every release, and CancelInvoke also drops a pending delayAdd or
    /// DelayEatExp.
    /// </summary>
    private void StopAddExp()
    {
        if (!this.isDelayAdd)
        {
            this.isJumpCheckLv = true;
            this.RequestAddExp();
        }
        if (this.OnMaxLv != null)
        {
            this.OnMaxLv();
        }
        base.CancelInvoke();
        this.adding = false;
        this.isDelayAdd = false;
        base.StopCoroutine("RequestRoutine");
    }

    private void RequestAddExp()
    {
        if (HeroUpExpController.Instance.checkLvMax())
        {
            this.adding = false;
            DataPort.tip.ViewSys(Language.Get(12021, null, '#'), false);
            return;
        }
        if (HeroUpExpController.Instance.ChectUpLv())
        {
            if (this.isJumpCheckLv)
            {
                this.isJumpCheckLv = false;
            }
            else
            {
                base.Invoke("DelayEatExp", 0.5f);
                return;
            }
        }
        // Only the local item count drops here; HeroUpExpController.SaveUseItem later sends the
        // difference from the bag to the server.
        this.data.num--;
        // Example: a bottle whose "pexp" is 500 raises the pet's exp by 500 for each bottle
        // consumed.
        this.userPet.exp += int.Parse(this.data.BaseItem.propertyData["pexp"].ToString());
        // When the stack runs out, the cell is cleared and the slot's data is set to null, ending
        // the hold.
        if (this.data.num <= 0)
        {
            this.adding = false;
            this.cell.Clear();
            this.Data = null;
        }
        else
        {
            this.cell.Data = new CommonCellData(this.data, 0);
        }
        if (this.onAddExp != null)
        {
            this.onAddExp(this);
        }
        MasterAudio.PlaySound("HeroExping", 1f, null, 0f, null, null, false, false);
        // Each consumption schedules the next one, so the chain runs until adding turns false.
        base.StartCoroutine(this.RequestRoutine());
    }

    private void DelayEatExp()
    {
        base.StartCoroutine(this.RequestRoutine());
    }

    private IEnumerator RequestRoutine()
    {
        if (!this.adding)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.05f);
        if (!this.adding)
        {
            yield break;
        }
        this.RequestAddExp();
        yield break;
    }
}
