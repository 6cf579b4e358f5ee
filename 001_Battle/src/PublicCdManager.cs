/*
 * Holds every shared cooldown group. A role may cast only if every group allows it, and a skill
 * use goes to all groups, each ignoring roles it does not contain. A dead role is removed from all
 * groups, and any group left empty is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicCdManager : M.BaseISingleton<PublicCdManager> {
    /**君主cd为1秒*/
    public const float CD_LEADER = 1;
    /**随从cd为2秒*/
    public const float CD_FOLLOWER = 2;
    /**随从的额外cd，之所以加上额外cd是为了让随从不会那么统一的放*/
    public const float CD_RAND = 1f;
    /**每一个角色对应的cd交集会有区别*/
    private List<PublicCd> listCds;

    public PublicCdManager() {}

    protected override void Awake() {
        base.Awake();
        listCds = new List<PublicCd>();
    }

    /**
     * _leader是统帅
     * _follower是随从
     */
    public void Add(RoleBase _leader, List<RoleBase> _follower) {
        PublicCd pc = new PublicCd();
        pc.Init(_leader, _follower);
        listCds.Add(pc);
    }

    public bool IsCanUseSkill(RoleBase r) {
        // Starts true, so with no groups any role may cast; the loop stops at the first group that
        // refuses.
        bool is_can = true;
        for (int i = 0, max = listCds.Count; i < max; i++) {
            if (is_can) {
                is_can = listCds[i].IsCanUseSkill(r);
            }
            if (!is_can) {
                break;
            }
        }
        return is_can;
    }

    public void UseSkill(RoleBase r) {
        for (int i = 0, max = listCds.Count; i < max; i++) {
            listCds[i].UseSkill(r);
        }
    }

    public void RoleDie(RoleBase r) {
        for (int i = 0, max = listCds.Count; i < max; i++) {
            bool find = listCds[i].Remove(r);
            if (find) {
                // After RemoveAt the next group shifts into slot i, so i and max step back to
                // check it and stay in range.
                listCds.RemoveAt(i);
                i--;
                max--;
            }
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Clears each group's role references when the manager is destroyed.
        for (int i = 0, max = listCds.Count; i < max; i++) {
            listCds[i].Destroy();
        }
    }
}
