/*
 * Confirms a lucky-game draw of one or ten prizes, shown in one of two layouts. UpdateUI reads
 * "type", "data" and an optional "OnClickAction" from the view's dictionary. Update freezes the
 * effect animator once it nears the end of its clip. On confirm, the buy action runs with the type
 * if the player has enough spar for that draw or a free draw is left; otherwise a notice is shown.
 * Either way the view closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using M.Common;

public class TipLuckyGameAwardsController : UIViewController<Dictionary<string, object>> {

    [SerializeField]
    private LuckyGameTipCell CellOne;

    [SerializeField]
    private GameObject obj_one;

    [SerializeField]
    private LuckyGameTipCell[] cellTen;

    [SerializeField]
    private GameObject obj_ten;

    [SerializeField]
    private RectTransform fxContainer;

    [SerializeField]
    private Animator fx_animator;
    /// <summary>
    /// Set once the effect has been frozen, so Update stops sampling the animator.
    /// </summary>
    private bool isAnimationComplete = false;

    [SerializeField]
    private AudioClip[] audios;

    private int type;

    private System.Action<int> actionBuyCount;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start () {
        // audios must hold at least one clip.
        SoundManager.I.PlayKeySound2D(audios[0]);
    }

    // Update is called once per frame
    void Update () {
        if (isAnimationComplete)
        {
            return;
        }
        if (fx_animator != null)
        {
            // Layer 0 is checked. At 90 percent of the clip the animator is disabled, which holds
            // the effect on its current pose.
            if (fx_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
            {
                isAnimationComplete = true;
                fx_animator.enabled = false;
            }
        }
    }


    public override void UpdateUI()
    {
        base.UpdateUI();
        type = (int)Data["type"];
        var res = (List<LuckyGameTipCellVo>)Data["data"];
        if (Data.ContainsKey("OnClickAction")) actionBuyCount = (Action<int>)Data["OnClickAction"];
        // Type 0 uses the single-cell layout with res[0]; any other value uses the ten-cell
        // layout.
        if (type == 0)
        {
            obj_one.SetActive(true);
            obj_ten.SetActive(false);
            CellOne.Data = res[0];
            fxContainer.SetLocalPositionY(182.57f);
        }
        else
        {
            obj_ten.SetActive(true);
            obj_ten.GetComponent<RectTransform>().SetLocalPositionY(24.60f);
            obj_one.SetActive(false);
            for (int i = 0; i < cellTen.Length; i++)
            {
                // When res has fewer entries than cellTen, the extra cells are not assigned new
                // data.
                if (i < res.Count){
                    cellTen[i].Data = res[i];
                }
            }
        }
    }

    private void OnDestroy()
    {
        actionBuyCount = null;
    }

    public void OnClickConfirm()
    {
        int cost = 0;
        string spend = string.Empty;
        bool spendEnough = false;
        // A type other than 0 or 1 leaves cost at 0, so the spend check passes.
        switch (type)
        {
            case 0:
                cost = LuckyGameController.Instance.costOne;
                spend = Language.Get(179);
                break;
            case 1:
                cost = LuckyGameController.Instance.costTen;
                spend = Language.Get(180);
                break;
        }
        // Example: spar 80, costTen 100 and freeCount 0 fail the check and show entry 181; any
        // free draw left passes it regardless of spar.
        spendEnough = DataPort.user.GetUser().spar >= cost || LuckyGameController.Instance.freeCount > 0;
        if (spendEnough) {
            if (actionBuyCount != null) actionBuyCount(type);
        }
        else {
            string title = Language.Get(181);
            DataPort.tip.ViewSys(title);
        }

        // The view closes whether or not the draw went through.
        MainController.CloseUI("TipLuckyGameAwards");
    }

    public void OnClickCanel()
    {
        MainController.CloseUI("TipLuckyGameAwards");
    }

}
