/*
 * Fills the guild-boss result with the new rank, the change in rank and the points earned, all
 * read from the FightEndBossGuildVo passed to Reset.
 */
using TMPro;
using UnityEngine;

public class FRContentBossGuild : FRContent
{
    [SerializeField] private TextMeshProUGUI txtRank;
    [SerializeField] private TextMeshProUGUI txtPoint;

    private FightEndBossGuildVo bossVo;
    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        bossVo = _vo as FightEndBossGuildVo;
        ViewAwake();
    }

    ///<summary>
    ///<br>显示控制</br>
    ///</summary>
    private void ViewAwake()
    {
        // A curRank of -1 means there is no result, so both texts are blanked.
        if (bossVo.curRank == -1)
        {
            txtRank.text = string.Empty;
            txtPoint.text = string.Empty;
            return;
        }
        txtRank.text = Language.Get(44018) + bossVo.curRank;
        if (GameInfo.fightSType.isBossGuild)
        {
            FightStartBossGuild start = GameInfo.fightSType.fightStartBossGuild;
            // A lower rank number is better. A start.rank of 10 and a curRank of 7 append a red
            // ↑3; the reverse appends a green ↓3. A zero on either side, or equal ranks, appends
            // nothing.
            if (start.rank != 0 && bossVo.curRank != 0) {
                if (start.rank > bossVo.curRank) {
                    txtRank.text += "(<color=red>↑" + Mathf.Abs(bossVo.curRank - start.rank) + "</color>)";
                }
                else if (start.rank < bossVo.curRank) {
                    txtRank.text += "(<color=green>↓" + Mathf.Abs(bossVo.curRank - start.rank) + "</color>)";
                }
            }
        }
        
        
        txtPoint.text = Language.Get(44019) + bossVo.curPoint;
    }
}
