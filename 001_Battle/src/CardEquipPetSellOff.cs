/*
 * Plays the box-opening sequence shown before a draw result. Play stores the vo and shows the idle
 * box with the get button, and OnClick2GetAward starts the opening animation and swaps in the skip
 * button. OnAnimatorGettingComplete passes the vo to the completion callback given to Play.
 * OnClickBtnSkip marks the vo as skipped and passes it to OnSkip, and both of these paths hide
 * this object.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class CardEquipPetSellOff : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Button btn_skip;
    [SerializeField]
    private Button btn_get;
    [SerializeField]
    private RectTransform rect_cell;
    [SerializeField]
    private ParticleSystem ps;
    [SerializeField]
    private TextMeshProUGUI txt_info;

    private CommonCell cell;
    private CardEquipPetSellOffVo gvo;

    public Action<CardEquipPetSellOffVo> OnAnimiatonComplete;
    public Action<CardEquipPetSellOffVo> OnSkip;
    int curIndex;
    int awardNum;
    string[] awards;

    public void Play(CardEquipPetSellOffVo vo, Action<CardEquipPetSellOffVo> complete)
    {
        gvo = vo;
        curIndex = 0;
        txt_info.gameObject.SetActive(true);
        awards = StringExtensions.ToArray(gvo.awards);
        this.btn_get.gameObject.SetActive(true);
        this.btn_skip.gameObject.SetActive(false);
        switch (gvo.type)
        {
            case CardEquipPetType.CARD_ONE:
                awardNum = 1;
                break;
            case CardEquipPetType.CARD_TEN:
                awardNum = 10;
                break;
        }
        // Replaced on every Play, so only the latest draw's handler runs.
        OnAnimiatonComplete = complete;
        anim.Play("ChouEquipBoxIdle");
    }

    public void OnClick2GetAward()
    {
        anim.Play("ChouEquipBoxSellOff");
        this.btn_get.gameObject.SetActive(false);
        this.btn_skip.gameObject.SetActive(true);
        txt_info.gameObject.SetActive(false);
    }

    public void OnAniCellRenew()
    {
        // Restarts the particle system from time zero, children included.
        ps.Simulate(0f, true, true);
    }

    public void OnAnimatorGettingComplete()
    {
        if (OnAnimiatonComplete != null)
        {
            OnAnimiatonComplete.Invoke(gvo);
            // Cleared after one call, so the handler fires at most once per Play.
            OnAnimiatonComplete = null;
        }
        this.gameObject.SetActive(false);
    }

    public void OnClickBtnSkip()
    {
        // The flag travels with the vo to the awards screen, which then shows every cell without a
        // reveal.
        gvo.IsSkip = true;
        if (OnSkip != null)
        {
            OnSkip.Invoke(gvo);
        }
        this.gameObject.SetActive(false);
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
    }

    private void OnDestroy()
    {
        gvo = null;
        OnAnimiatonComplete = null;
    }
}
