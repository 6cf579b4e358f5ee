/*
 * One shared skill cooldown for a leader and its followers, kept as a single end time on
 * Time.fixedTime. Any member's skill pushes that end time back, the leader may always cast,
 * followers wait until the time passes, and roles outside the group are never blocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicCd {
    /**公共cd的来源*/
    private RoleBase leader;
    /**公共cd的目标*/
    private Dictionary<int, RoleBase> follower;
    /**因为要考虑到时停，所以用时间差模拟cd*/
    private float timeUpdate;

    public PublicCd() {}

    public void Init(RoleBase _leader, List<RoleBase> _follower) {
        leader = _leader;
        follower = new Dictionary<int, RoleBase>();
        for (int i = 0, max = _follower.Count; i < max; i++) {
            // Followers are keyed by hash code; listing the same role twice makes Dictionary.Add
            // throw.
            follower.Add(_follower[i].GetHashCode(), _follower[i]);
        }
        timeUpdate = Time.fixedTime;
    }

    public bool IsCanUseSkill(RoleBase r) {
        if (r == leader || !follower.ContainsKey(r.GetHashCode())) {
            return true;
        }
        return cd == 0;
    }

    public void UseSkill(RoleBase r) {
        if (r == leader) {
            // A follower casting at fixedTime 10 with a random 0.4 sets the end to 12.4, so at 11
            // cd is 1.4 and followers are blocked; a leader cast blocks them for 1 second.
            timeUpdate = PublicCdManager.CD_LEADER + Time.fixedTime;
        } else if (follower.ContainsKey(r.GetHashCode())) {
            timeUpdate = PublicCdManager.CD_FOLLOWER + Random.Range(0f, PublicCdManager.CD_RAND) + Time.fixedTime;
        }
    }

    public bool Remove(RoleBase r) {
        if (r == leader) {
            leader = null;
        } else if (follower.ContainsKey(r.GetHashCode())) {
            follower.Remove(r.GetHashCode());
        }
        // True once the group is empty, which tells the manager to drop it.
        return leader == null && follower.Count == 0;
    }

    public float cd {
        get {
            return Mathf.Max(0, timeUpdate - Time.fixedTime);
        }
    }

    public void Destroy() {
        leader = null;
        follower = null;
    }
}
