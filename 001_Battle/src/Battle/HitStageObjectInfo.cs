/*
 * Records, for each attacking owner and each StageObject target, when the target was last hit and
 * how many hits it has taken from a given Hit. Both tables are nested dictionaries keyed first by
 * the owner and then by the target, and entries are created on demand by the setters and by the
 * hit-count getters. SetHitInfo stores Time.time at the moment it is called, so callers compare
 * that time against the current time themselves. Remove and Clear methods drop one target, one
 * owner, or everything.
 */
using System.Collections.Generic;
using System.Linq;
using Battle.Enum;
using UnityEngine;

namespace Battle
{
    public class HitStageObjectInfo
    {

        /// <summary>
        /// Owner, then target, then the Time.time of the last SetHitInfo call for that pair.
        /// </summary>
        private Dictionary<object, Dictionary<StageObject, float>> hitDictInfo =
        new Dictionary<object, Dictionary<StageObject, float>>();

        /// <summary>
        /// Hit owner, then target, then its hit counter; the Remove methods accept any object as
        /// the key.
        /// </summary>
        private Dictionary<object, Dictionary<StageObject, HitTimesInfo>> hitTimesDictInfo =
        new Dictionary<object, Dictionary<StageObject, HitTimesInfo>>();

        public class HitTimesInfo
        {
            /// <summary>
            /// -1000 marks the counter as unread, and the first read of currentHits replaces it
            /// with totalHits. Example: with totalHits 3 the first read gives 3, one decrement
            /// leaves 2, and currentHitTimes is 3 - 2 = 1.
            /// </summary>
            private int m_currentHits = -1000;
            public int totalHits = 1;
            public int currentHits
            {
                get
                {
                    if (m_currentHits == -1000)
                    {
                        m_currentHits = totalHits;
                        return m_currentHits;
                    }
                    return m_currentHits;
                }
                set
                {
                    m_currentHits = value;
                }
            }
            public int currentHitTimes
            {
                get
                {
                    // Hits already taken, floored at 0 if currentHits has been set above
                    // totalHits.
                    return Mathf.Max(totalHits - currentHits, 0);
                }
            }
        }
        #region 获取目标上一次受击时候的时间
        /// <summary>
        /// 设置击打信息
        /// </summary>
        /// <param name="stageObj">击打者</param>
        /// <param name="obj">目标</param>
        public void SetHitInfo(object owner, StageObject obj)
        {
            if (!hitDictInfo.ContainsKey(owner))
            {
                hitDictInfo[owner] = new Dictionary<StageObject, float>();
            }
            // Overwrites any earlier time stored for the same owner and target.
            hitDictInfo[owner][obj] = Time.time;
        }

        /// <summary>
        /// 获取对象上一次受击时间
        /// </summary>
        /// <param name="stageObj">击打者</param>
        /// <param name="obj">目标</param>
        /// <param name="time">获取的击中时间</param>
        /// <returns>是否获取到了该信息</returns>
        public bool GetHitInfo(object owner, StageObject obj, out float time)
        {
            if (hitDictInfo.ContainsKey(owner))
            {
                // A target not recorded under a known owner also returns false, with time set to 0
                // by TryGetValue.
                return hitDictInfo[owner].TryGetValue(obj, out time);
            }

            time = 0;
            return false;
        }


        public void RemoveHitInfo(object owner, StageObject obj)
        {
            if (hitDictInfo.ContainsKey(owner))
            {
                hitDictInfo[owner].Remove(obj);
            }
        }

        public void RemoveHitInfo(object owner)
        {
            hitDictInfo.Remove(owner);
        }

        public void ClearHitInfo()
        {
            hitDictInfo.Clear();
        }
        #endregion
        #region 获取目标受击次数的时候
        /// <summary>
        /// 获取击打次数信息
        /// </summary>
        /// <param name="stageObj">击打者</param>
        /// <param name="obj">目标</param>
        public HitTimesInfo GetHitTimesInfo(Hit owner, StageObject obj)
        {
            if (!hitTimesDictInfo.ContainsKey(owner))
            {
                hitTimesDictInfo[owner] = new Dictionary<StageObject, HitTimesInfo>();
            }
            if (!hitTimesDictInfo[owner].ContainsKey(obj))
            {
                // totalHits is copied from the Hit only when the entry is created; changing
                // owner.totalHits later does not update existing counters.
                hitTimesDictInfo[owner][obj] = new HitTimesInfo() { totalHits = owner.totalHits };
            }
            return hitTimesDictInfo[owner][obj];
        }
        public void SetHitTimesInfo(Hit owner, StageObject obj)
        {
            if (!hitTimesDictInfo.ContainsKey(owner))
            {
                hitTimesDictInfo[owner] = new Dictionary<StageObject, HitTimesInfo>();
            }
            if (!hitTimesDictInfo[owner].ContainsKey(obj))
            {
                hitTimesDictInfo[owner][obj] = new HitTimesInfo() { totalHits = owner.totalHits };
            }
            // The decrement reads currentHits first, so a new counter starts at totalHits before
            // it drops by one.
            hitTimesDictInfo[owner][obj].currentHits--;
        }
        public int GetAllHitTimesInfo_Times(Hit owner)
        {
            // An unseen Hit gets an empty table, so the sum for it is 0.
            if (!hitTimesDictInfo.ContainsKey(owner))
            {
                hitTimesDictInfo[owner] = new Dictionary<StageObject, HitTimesInfo>();
            }
            int times = 0;
            // Sums the hits taken across every target of this Hit.
            foreach (var info in hitTimesDictInfo[owner].Values)
            {
                times += info.currentHitTimes;
            }
            return times;
        }

        public void RemoveHitTimesInfo(object owner, StageObject obj)
        {
            if (hitTimesDictInfo.ContainsKey(owner))
            {
                hitTimesDictInfo[owner].Remove(obj);
            }
        }

        public void RemoveHitTimesInfo(object owner)
        {
            hitTimesDictInfo.Remove(owner);
        }

        public void ClearHitTimesInfo()
        {
            hitTimesDictInfo.Clear();
        }
        #endregion
    }
}
