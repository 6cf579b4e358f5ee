/*
 * Shows the points and the award cells for a world-boss help fight, reading the
 * FightEndBossWorldHelpVo handed to Reset.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FRContentBossWorldHelp : FRContent
{
    [SerializeField] private TextMeshProUGUI txtPoint;
    [SerializeField] private Transform[] awards;

    private FightEndBossWorldHelpVo endVo;
    private List<CommonCell> listCell;

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        endVo = _vo as FightEndBossWorldHelpVo;
        ViewAwake();
    }

    private void ViewAwake()
    {
        // A point string of "-1" means there is no result data. In that case the award slots stay
        // hidden.
        foreach (Transform award in awards)
        {
            award.gameObject.SetActive(false);
        }
        if (endVo.curPoint.Equals("-1"))
        {
            txtPoint.text = string.Empty;
            return;
        }
        // A new list on each Reset holds the cells created below.
        listCell = new List<CommonCell>();

        FightStartBossGuild start = GameInfo.fightSType.fightStartBossGuild;
        txtPoint.text = Language.Get(44019) + endVo.curPoint;
        if (!string.IsNullOrEmpty(endVo.awards))
        {
            // awards is a comma-separated list. Entry i fills slot i with a CommonCell, and slots
            // past the last entry stay hidden. Example: two entries and four slots show slots 0
            // and 1.
            string[] array = endVo.awards.ToArray(',', true);
            int index = 0, max = array.Length;
            for (; index < max; index++)
            {
                awards[index].gameObject.SetActive(true);
                listCell.Add(CommonCell.Create(awards[index], array[index]));
            }
            max = awards.Length;
            for (; index < max; index++)
            {
                awards[index].gameObject.SetActive(false);
            }
        }
    }
}
