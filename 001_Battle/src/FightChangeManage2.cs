/*
 * Watches one role and transforms it once its hp drops below the configured fraction. FixedUpdate
 * runs HandleChange before the threshold check, so a role marked Target is transformed at the
 * earliest on the next step, and only when Idle. state moves None → Target → Changing → ChangEnd
 * and never back, so each component transforms its role at most once. SetData must supply the
 * FightChange before the first FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using M;
using Battle;

//变身
public class FightChangeManage2 : MonoBehaviour
{
    private FightChangeState state;

    public bool isTarget { get { return state == FightChangeState.Target; } }

    private FightChange vo;

    public void SetData(FightChange _vo)
    {
        vo = _vo;
    }

    private RoleBase curRole;

    private void Awake()
    {
        curRole = GetComponent<RoleBase>();
    }

    private void Init()
    {

    }

    private void Destroy()
    {
        
    }
    
    void FixedUpdate()
    {
        HandleChange();

        UpdateForChangeTarget();
    }

    #region change
    private void HandleChange()
    {
        if (state != FightChangeState.Target)
            return;
        if (curRole.curretStuts != RoleStatus.Idle)
            return;
        Change();
    }
    #endregion

    #region change target

    private void UpdateForChangeTarget()
    {
        if (state != FightChangeState.None)
            return;

        // Example: cHp 0.5 with maxHp 1000 triggers once hp is below 500; the default 1 triggers
        // on any damage.
        if (curRole.Data.hp < curRole.Data.maxHp * vo.cHp)
        {
            SetTarget();
        }
    }

    private void SetTarget()
    {
        state = FightChangeState.Target;
        // The role stays invincible with AI off until it is Idle and the transformation runs.
        curRole.invincible_change = true;
        curRole.aiM.isOpen = false;
    }
    #endregion
    
    private void Change()
    {
        state = FightChangeState.Changing;

        //生成
        FightRoleVo _frv = FightChangeManage.Change2FightRoleVo(curRole.Data, vo);
        _frv.appearState = RoleStatus.Change;
        _frv.isAppear = true;
        //重置信息存储
        _frv.hp = curRole.Data.hp;
        _frv.maxHp = curRole.Data.maxHp;
        _frv.hpNum = curRole.Data.hpNum;

        _frv.isZoomAppear = false;

        // The new role keeps the old one's hp, max hp and hpNum, and spawns at its position with
        // its tag. Its gameObject hash then maps back to the old role.
        RoleBase _rb = InGameManager.I.AddCommonRole(_frv, curRole.tag, true, curRole.m_transform.position, false, false);

        //缓存角色
        FightChangeManage.listBeforeChange.Add(_rb.gameObject.GetHashCode(), curRole);

        // The old role leaves camera view and its side's stage list, self side when Data.type is
        // Role and opponent side otherwise, and is then ended.
        if (curRole.Data.type == "Role")
        {
            for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
            {
                if (GameInfo.SelfSideStageObjects.RoleList[i] == curRole)
                {
                    curRole.cameraManager.SubShowTarget(curRole.m_transform);
                    GameInfo.SelfSideStageObjects.Remove(curRole);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                if (GameInfo.OpponentStageObjects.RoleList[i] == curRole)
                {
                    curRole.cameraManager.SubShowTarget(curRole.m_transform);
                    GameInfo.OpponentStageObjects.Remove(curRole);
                    break;
                }
            }
        }
        curRole.FightEnd();

        //removeenemy
        curRole.removeEnemy();

        state = FightChangeState.ChangEnd;
    }
}
