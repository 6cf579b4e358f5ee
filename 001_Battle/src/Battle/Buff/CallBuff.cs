/*
 * Summons roles as a buff effect. Each CallBuffData spawns one role per listDatas entry, places it
 * through AppearManager and gives it a timed buff whose removal kills it. Summons are kept in
 * dicRoles under the data's hash code, so one batch can be counted, decorated or cleaned on its
 * own. AddBuff either builds new data or refreshes the one with the same eid and buff id, and with
 * callMax 0 it clears the old batch first. IsCanSkill prunes dead summons and compares the live
 * count with callMax.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.Buff;
using LitJson;
using UnityEngine;
using M.Effect;
using System;
using UnityEngine.Events;
using M;
using UniRx;
namespace Battle.Buff
{
    /// <summary>
    /// Each list holds the summons of one data object. This class only ever empties those lists and
    /// never removes a key, so the dictionary grows with each distinct data.
    /// </summary>
    public class CallBuff : BaseBuff
    {
        /// <summary>
        /// 建议不要大量使用这种方式,长时间后申请的数据量将会被大量占用
        /// </summary>
        public Dictionary<int, List<RoleBase>> dicRoles = new Dictionary<int, List<RoleBase>>();
        public CallBuff() : base() { }

        protected override BaseBuffData CreateBuffData()
        {
            return new CallBuffData();
        }
        /// <summary>
        /// Creates the list for this data on first use, so repeated calls for the same data append
        /// to one list.
        /// </summary>
        void AddRoles(CallBuffData data)
        {
            int hash = data.GetHashCode();
            if (!dicRoles.ContainsKey(hash))
            {
                dicRoles[hash] = new List<RoleBase>();
            }
            List<RoleBase> roles = dicRoles[hash];
            FightRoleVo roleBase = null;
            Vector3 creatorPos = buffController.roleBase.m_transform.position;
            Vector3 armPos;
            if (buffController.roleBase.pAarm != null)
            {
                armPos = buffController.roleBase.pAarm.transform.position;
            }
            else
            {
                armPos = creatorPos;
            }
            for (int i = 0, max = data.listDatas.Count; i < max; i++)
            {
                FightEnemy fe2 = new FightEnemy(data.listDatas[i], 0); // hp 这个地方没有用
                // isTask is false only when keepPro exists and equals 0: {} and {keepPro:2} give
                // true, {keepPro:0} gives false. When it is false, the entry's four ratios are
                // copied onto fe2 before conversion and rescaled by ProRatio when
                // GameInfo.fightSType.isMonster is set.
                bool isTask = !((IDictionary)data.listDatas[i]).Contains("keepPro") || (int)data.listDatas[i]["keepPro"] != 0;
                if (!isTask)
                {
                    fe2.hpR = float.Parse((data.listDatas[i]["hpR"]).ToString());
                    fe2.atkR = float.Parse((data.listDatas[i]["atkR"]).ToString());
                    fe2.defWR = float.Parse((data.listDatas[i]["defWR"]).ToString());
                    fe2.defMR = float.Parse((data.listDatas[i]["defMR"]).ToString());
                    if (GameInfo.fightSType.isMonster)
                    {
                        fe2.hpR = FightTypeMonster.ProRatio(fe2.hpR, "hpR");
                        fe2.atkR = FightTypeMonster.ProRatio(fe2.atkR, "atkR");
                        fe2.defWR = FightTypeMonster.ProRatio(fe2.defWR, "defWR");
                        fe2.defMR = FightTypeMonster.ProRatio(fe2.defMR, "defMR");
                    }
                }


                roleBase = GameInfo.Fe2FightRoleVo(fe2, buffController.roleBase.Data.type, FightRoleType.Role);
                roleBase.isCall = true;
                // In this branch SetPro combines the creator's own property with the entry's
                // ratios, so the summon's stats follow its creator.
                if (isTask)
                {
                    roleBase.SetPro(buffController.roleBase.Data.property, float.Parse((data.listDatas[i]["hpR"]).ToString()), float.Parse((data.listDatas[i]["atkR"]).ToString()), float.Parse((data.listDatas[i]["defWR"]).ToString()), float.Parse((data.listDatas[i]["defMR"]).ToString()));

                }
                roleBase.startAi = true;

                if (data.listDatas[i].Keys.Contains("appear"))
                {
                    roleBase.isAppear = true;
                    roleBase.appearState = (data.listDatas[i]["appear"]).ToString();
                    // posId is set only for entries with an appear key: 2 when the creator faces
                    // left, otherwise 1.
                    if (buffController.roleBase.Face == "left")
                    {
                        roleBase.posId = 2;
                    }
                    else
                    {
                        roleBase.posId = 1;
                    }
                }


                AppearVo mData = new AppearVo();
                mData.isFirst = false;
                mData.isCall = true;
                mData.creatorPos = creatorPos;
                mData.armPos = armPos;
                mData.creatorPace = buffController.roleBase.Face;
                Vector3 pos = AppearManager.AppearPos(roleBase, mData);
                RoleBase role = InGameManager.I.AddCommonRole(roleBase, buffController.roleBase.m_tag, true, pos);
                //如果他可以初始化位置,让他初始化位置
                if (role.canInitPos)
                    role.initCallPos();
                // The summon is recorded under this data's hash, and CreateEffect later reads the
                // newest listDatas.Count entries of this list.
                roles.Add(role);
                //time
                Base_skill_buff clone = CloneObject.Clone(data.userSkillBuff.BaseSkillBuff) as Base_skill_buff;
                // type and state are changed on the object returned by CloneObject.Clone, and that
                // object becomes the template for the summon's own timer buff.
                clone.type = 999;
                clone.state = -1;
                User_skill_buff buffData = new User_skill_buff(data.userSkillBuff.lv, data.userSkillBuff.bid);
                buffData.BaseSkillBuff = clone;
                var timeBuffData = role.m_buffController.AddBuff(data.eid, data.owner, buffData) as TimeHandleBuffData;
                // Whenever removeBuff is invoked, the summon's hp is zeroed and its death action
                // runs.
                timeBuffData.removeBuff = () =>
                {
                    role.HpZero(true);
                    role.DeathAction(true);
                };
            }
        }
        /// <summary>
        /// 清除构建出来的角色
        /// </summary>
        /// <param name="hash"></param>
        void CleanRoles(int hash)
        {
            //我们直接只让他们自己死算了
            for (int i = 0, max = dicRoles[hash].Count; i < max; i++)
            {
                // dicRoles must already hold this key, or the indexer throws KeyNotFoundException.
                // Summons that are already dying are skipped.
                if (!dicRoles[hash][i].IsInDie)
                {
                    dicRoles[hash][i].HpZero(true);
                    dicRoles[hash][i].DeathAction(true);
                }
            }
            // The list is emptied but its key stays, so a later AddRoles for the same data reuses
            // it.
            dicRoles[hash].Clear();
        }

        /// <summary>
        /// 清除构建出来的角色
        /// </summary>
        void CleanRolesAll()
        {
            foreach (var item in dicRoles)
            {
                CleanRoles(item.Key);
            }
        }

        /// <summary>
        /// 判断是否去除旧buff
        /// </summary>
        /// <param name="data"></param>
        void JudgeClean(BaseBuffData data)
        {
            // With a positive callMax the previous batch stays alive and the next batch joins the
            // same list.
            CallBuffData realData = data as CallBuffData;
            if (realData.callMax == 0) //无上限的话,那么必须先把上一个buff给清理了
            {
                CleanRoles(data.GetHashCode());
            }
        }

        public override void RemoveBuff()
        {
            CleanRolesAll();
            base.RemoveBuff();
        }

        public override void CreateEffect(BaseBuffData data)
        {
            // AddRoles runs first, so the list under this hash already ends with the new batch
            // when the loop below reads it.
            AddRoles(data as CallBuffData);
            if (!string.IsNullOrEmpty(data.effPath))
            {
                string path = data.effPath;
                GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/eff", path);
                EffectManager.I.RegisterAssetPool(path.GetHashCode(), prefab);
                int hash = data.GetHashCode();
                List<RoleBase> roles = dicRoles[hash];
                //这边只为当前这个进行添加
                for (int i = roles.Count - (data as CallBuffData).listDatas.Count, max = roles.Count; i < max; i++)
                {
                    // The loop starts at list length minus listDatas.Count, so it covers only the
                    // batch just appended. Example: 3 earlier summons plus 2 entries give a list
                    // of 5, and the loop visits indexes 3 and 4.
                    Vector3 eff_pos = roles[i].m_transform.position;
                    // buffEffect, currentBuff and destroyEffect are overwritten on each pass, so
                    // afterwards they hold only the last summon's values.
                    buffEffect = EffectManager.I.Create(path.GetHashCode(), eff_pos, Quaternion.identity, 1, true);
                    var ec = buffEffect.GetComponent<EffectController>();
                    ec.SetTarget(roles[i].m_transform, Vector3.zero);
                    ec.SetCheckLoop(true);
                    currentBuff = path;
                    destroyEffect = data.effPath2;
                }
            }
        }

        public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property = null, object obj = null)
        {
            // Returns null for a dead holder. Otherwise, existing data with the same eid and buff
            // id is refreshed; only when none exists is a new CallBuffData built.
            if (buffController.roleBase.IsDie) return null; // 角色死亡后不可添加buff
            var result = buffs.Find(x => x.eid == eid && x.buffId == data.BaseSkillBuff.id);
            buffType = type;
            if (result == null)
            {
                //大概逻辑与之前的差不多
                //背包buff会出现加同一个buff 数值减小的情况,正常引起是没有减小数值的情况,所以这边每次添加都会重置property
                BaseBuffData baseBuffData = CreateBuffData();
                baseBuffData.property = property;
                baseBuffData.buffType = type;
                CallBuffData realData = baseBuffData as CallBuffData;
                // userSkillBuff must be set before CreateEffect, because AddRoles hands its
                // BaseSkillBuff to CloneObject.Clone for each summon.
                realData.userSkillBuff = data;
                InitBaseData(baseBuffData, eid, owner, data);
                CreateEffect(realData);
                buffs.Add(baseBuffData);
                return baseBuffData;
            }
            else
            {
                result.property = property;
                result.currentTime = 0;
                result.buffData = data.BaseSkillBuff.data;
                result.duration = data.Duration;
                result.owner = owner;
                CallBuffData realData = result as CallBuffData;
                realData.userSkillBuff = data;
                // JudgeClean runs before ResolveData and CreateEffect, so with callMax 0 the old
                // batch dies before the new one spawns.
                JudgeClean(result);
                result.ResolveData(this);
                CreateEffect(result);
                return result;
            }
        }

        /// <summary>
        /// 可不可以继续再创建
        /// </summary>
        /// <param name="buff"></param>
        public bool IsCanSkill(Base_skill_buff buff)
        {
            //找出之前存在的buff  如果没有 你可以继续
            var result = buffs.Find(x => x.buffId == buff.id);
            // Unlike AddBuff, this lookup ignores eid and takes the first data with this buff id.
            if (result == null)
            {
                return true;
            }
            else
            {
                CallBuffData ret = result as CallBuffData;
                //如果数量为0Buff 那么你也可以继续
                if (ret.callMax == 0)
                {
                    return true;
                }
                //否则的话,你现有的怪物将会决定往下执行没
                int hash = ret.GetHashCode();
                // Dead summons are removed in place. After each RemoveAt, i and max both step
                // back, so the element shifted into slot i is checked next and the bound matches
                // the shorter list.
                for (int i = 0, max = dicRoles[hash].Count; i < max; i++)
                {
                    if (dicRoles[hash][i].IsInDie)
                    {
                        dicRoles[hash].RemoveAt(i);
                        i--;
                        max--;
                    }
                }
                // Returns true while fewer live summons than callMax exist, counted over every
                // batch in the list. Example: callMax 3 gives true with 2 alive and false with 3.
                return ret.callMax > dicRoles[hash].Count;
            }
        }
    }
}
