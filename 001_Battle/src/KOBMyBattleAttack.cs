/*
 * Lists the player's teams against one opposing team. OnBeforeShowC reads a KOBMyBattleAttackData
 * stored with UIViewPipeline under "KOBMyBattleAttack", fills the KOBEnemy cell with the opposing
 * team, then reloads the list from listTeam. Each list cell gets its team, its row index and the
 * shared teamIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KOBMyBattleAttack : DataListController<FSTeamVo>
{
    [SerializeField]
    private KOBMyBattleAttackCell KOBEnemy;

    private KOBMyBattleAttackData kobMyBattleAttackData;

    public void OnBeforeShowC()
    {
        kobMyBattleAttackData = (KOBMyBattleAttackData)UIViewPipeline.Get("KOBMyBattleAttack", false);

        SetContent();
    }

    private void SetContent()
    {
        // teamIndex is passed as both the cell's index and its team index, so the enemy cell's
        // title and fight target use the same slot.
        KOBEnemy.SetContent(kobMyBattleAttackData.fsTeamVoEnemy, kobMyBattleAttackData.teamIndex, kobMyBattleAttackData.teamIndex);

        dataList = kobMyBattleAttackData.listTeam;
        this.Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBMyBattleAttackCell item = cell.GetComponent<KOBMyBattleAttackCell>();
        item.SetContent(dataList[i], i, kobMyBattleAttackData.teamIndex);
    }
}

/// <summary>
/// Handed over through UIViewPipeline; teamIndex is 0-based, since the cells add 1 before using it
/// as a tid.
/// </summary>
public class KOBMyBattleAttackData
{
    public FSTeamVo fsTeamVoEnemy;
    public List<FSTeamVo> listTeam;
    public int teamIndex;
}
