/*
 * Shows the ladder result: honor, spar, the new and best rank with the change since the fight
 * started, and a static experience bar.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FRContentLadder : FRContent
{
    [SerializeField] private TextMeshProUGUI txtExpGet;
    [SerializeField] private TextMeshProUGUI txtLv;
    [SerializeField] private TextMeshProUGUI txtExp;
    [SerializeField] private Image imgExp;

    [SerializeField] private TextMeshProUGUI txtHonor;
    [SerializeField] private TextMeshProUGUI txtSpar;
    [SerializeField] private TextMeshProUGUI txtCurRank;
    [SerializeField] private TextMeshProUGUI txtBestRank;
    private FightEndLadderVo ladderVo;
    private const float TIME_EXP = 1;

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        ladderVo = _vo as FightEndLadderVo;
        ViewExp();
        ViewAwake();
    }

    private void ViewAwake()
    {
        // A curRank of -1 means there is no ladder result, so all four texts are blanked.
        if (ladderVo.curRank == -1)
        {
            txtHonor.text = string.Empty;
            txtSpar.text = string.Empty;
            txtCurRank.text = string.Empty;
            txtBestRank.text = string.Empty;
            return;
        }
        txtHonor.text = Func.Obj2StringNumber(ladderVo.honor);
        txtSpar.text = Func.Obj2StringNumber(ladderVo.spar);
        txtCurRank.text = Language.Get(44020) + ladderVo.curRank;
        FightStartLadder start = GameInfo.fightSType.fightStartLadder;
        // Compared with start.mRank from the fight start, where a smaller number is a better rank.
        // An mRank of 50 and a curRank of 45 append a red ↑5, and equal ranks append nothing.
        // Unlike the guild-boss view, a rank of zero is not skipped.
        if(start.mRank > ladderVo.curRank) {
            txtCurRank.text += "(<color=red>↑" + Mathf.Abs(ladderVo.curRank - start.mRank) + "</color>)";
        }
        else if (start.mRank < ladderVo.curRank)
        {
            txtCurRank.text += "(<color=green>↓" + Mathf.Abs(ladderVo.curRank - start.mRank) + "</color>)";
        }
        txtBestRank.text = Language.Get(44021) + ladderVo.bestRank;
    }

    private void ViewExp()
    {
        // A lastExpSum of -1 blanks the experience block and empties the bar.
        if (ladderVo.lastExpSum == -1)
        {
            txtExpGet.text = string.Empty;
            txtLv.text = string.Empty;
            txtExp.text = string.Empty;
            imgExp.fillAmount = 0;
            return;
        }
        // Ladder fights show a gain of 0 and set the bar from curExpSum, without animation.
        txtExpGet.text = "0";
        ExpInfo info = DataPort.pet.GetExpInfo(ladderVo.curExpSum, true);
        txtLv.text = Language.Get(213, new string[] { info.lv.ToString() }, '#');
        txtExp.text = info.exp + "/" + info.max;
        float fill = 1f * info.exp / info.max;
        imgExp.fillAmount = fill;
    }
}
