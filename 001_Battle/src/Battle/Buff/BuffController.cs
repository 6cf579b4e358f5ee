/*
 * Keeps the buff components attached to a role, adds or reuses one component per buff class, and
 * steps them once per physics frame. Each FixedUpdate first zeroes the shared state flags and stat
 * modifiers, then calls each buff's ProcessBuff, which lets buff data add to them again
 * (BuffHurtAddData, for instance, adds to BuffAddHurt). A buff that returns false is taken off the
 * list, and its RemoveBuff callback runs after the loop ends. AddBuff sends a User_skill_buff
 * through immunity checks and a type switch to the matching component, runs it once and re-sorts
 * the list by order. Other code reads the flags directly and gets buffed stats through GetPro,
 * which applies the summed modifiers to the result of Property.Copy.
 */
using UnityEngine;
using System.Collections.Generic;
using Battle.Buff;
using System;
using UniRx;


namespace Battle.Buff
{
    public class BuffController : MonoBehaviour
    {
        /// <summary>
        /// Filled in Awake from the same GameObject; AddBuff reads realInvincible and realSteelBody
        /// from it, so a RoleBase must be present before any buff is added.
        /// </summary>
        public RoleBase roleBase;
        /// <summary>
        /// Holds at most one entry per buff component class, because AddBuff reuses an existing
        /// component instead of adding a second one, and is kept sorted by descending order.
        /// </summary>
        public List<BaseBuff> buffs = new List<BaseBuff>();
        /// <summary>
        /// Queue of RemoveBuff callbacks, filled while buffs is being changed and drained
        /// afterwards; FixedUpdate, RemoveAllBuff and RemoveBuffID all drain it, so anything queued
        /// by one is run by whichever of them drains next.
        /// </summary>
        public List<Action> removeBuff = new List<Action>();
        /// <summary>
        /// These flags and the modifiers below are cleared by ResetInfo at the start of every
        /// FixedUpdate, so a value set by a buff lasts only until the next physics step unless that
        /// buff sets it again.
        /// </summary>
        public bool isCannotMove { set; get; }

        public bool isCannotAddForce { set; get; }

        public bool isStopAnimation { set; get; }

        public bool isCannotChangeAnim { set; get; }

        public bool isCannotChangeAnimHit { set; get; }

        public bool isFreeze { set; get; }

        public bool isSilence { set; get; }

        public bool isRidicule { set; get; }

        /// <summary>
        /// ResetInfo does not clear this, so it keeps the last target assigned even after
        /// isRidicule goes back to false.
        /// </summary>
        public IHit ridiculeTarget { set; get; }

        public bool isInvincible { set; get; }

        public bool isSteelBody { set; get; }

        public bool isSuperArmor { set; get; }

        public bool isChaos { set; get; }

        public bool isAddict { set; get; }

        public bool isChangeAnimal { set; get; }

        /// <summary>
        /// Percentage values are fractions that GetPro applies as (1 + value) multipliers, and Add
        /// values are flat amounts that it adds after the multiply.
        /// </summary>
        public float HPMaxPercentage { set; get; }

        public float PATKPercentage { set; get; }

        public float MATKPercentage { set; get; }

        public float ATKPercentage { set; get; }

        public float MdefPercentage { set; get; }

        public float PdefPercentage { set; get; }

        public float DefPercentage { set; get; }

        public float ATKSpeedPercentage { set; get; }

        public float CritRatePercentage { set; get; }

        public float HitRate { set; get; }

        public float MissRate { set; get; }

        public float ReflexHurtPercentage { set; get; }

        public float CDPercentage { set; get; }

        public float HPMaxAdd { set; get; }

        public float PATKAdd { set; get; }

        public float MATKAdd { set; get; }

        public float MdefAdd { set; get; }

        public float PdefAdd { set; get; }

        public float DefAdd { set; get; }

        public float CDAdd { set; get; }

        public float ATKSpeedAdd { set; get; }

        public float CritHurtAdd { set; get; }

        public float CritHurtSub { set; get; }

        public float ReflexHurtAdd { set; get; }

        public float MoveSpd { set; get; }

        /// <summary>
        /// Summed from BuffHurtAddData entries each step and returned by HurtBuffAddPro when the
        /// other controller carries a buff of type buffaddhurtTpye.
        /// </summary>
        public float BuffAddHurt { set; get; }

        /// <summary>
        /// Set by BuffHurtAddData.ResolveData and never cleared by ResetInfo, so it keeps its last
        /// parsed type.
        /// </summary>
        public BaseBuff.BuffType buffaddhurtTpye { set; get; }

        void Awake()
        {
            roleBase = GetComponent<RoleBase>();
        }

        void FixedUpdate()
        {
            // Clearing the flags and modifiers before the loop makes them hold only what the buffs
            // processed in this step contribute.
            ResetInfo();
            for (int i = 0; i < buffs.Count; i++)
            {
                // Time.fixedDeltaTime is the step length; a false return means the buff has ended
                // and is taken off the list.
                if (!buffs[i].ProcessBuff(Time.fixedDeltaTime))
                {
                    // Guards against ProcessBuff having shortened the list itself, in which case
                    // slot i may no longer exist.
                    if (buffs.Count > i)
                    {
                        // The callback is queued instead of called here so it runs only after the
                        // loop has finished walking buffs.
                        removeBuff.Add(buffs[i].RemoveBuff);
                        buffs.RemoveAt(i);
                        // Moving i back one keeps the element that shifted into slot i from being
                        // skipped.
                        i--;
                    }
                }
            }
            // The i--, i++ pair leaves i at 0, so every queued callback runs in order this step.
            for (int i = 0; i < removeBuff.Count; i--, i++)
            {
                removeBuff[i]();
                removeBuff.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns the data entry the buff creates, or null when data is null, when an immunity
        /// check rejects it, when Addict is applied in PvP, or when the type has no case below;
        /// eid, owner, property and obj are passed on to BaseBuff.AddBuff unchanged.
        /// </summary>
        public BaseBuff.BaseBuffData AddBuff(int eid, UnityEngine.Object owner, User_skill_buff data, Property property = null, object obj = null)
        {
            if (data == null)
                return null;

            // While the role is invincible, any buff whose state is 0 is refused.
            if (roleBase.realInvincible && data.BaseSkillBuff.state == 0)
            {
                return null;
            }
            // While the role has a steel body, only buffs marked isSteel are accepted.
            if (roleBase.realSteelBody && !data.BaseSkillBuff.isSteel)
            {
                return null;
            }

            BaseBuff buff = null;
            BaseBuff.BaseBuffData baseBuffData = null;
            // The stored integer is cast straight to BuffType; a value that matches no case falls
            // through to default and leaves buff null.
            BaseBuff.BuffType buffType = (BaseBuff.BuffType)data.BaseSkillBuff.type;
            switch (buffType)
            {
                case BaseBuff.BuffType.Dizziness:
                    // Each case follows the same pattern: reuse the component if the GameObject
                    // already has one, otherwise add it and append it to buffs. A second Dizziness
                    // application therefore goes into the same DizzinessBuff as a new data entry,
                    // and the list still holds that component once.
                    buff = gameObject.GetComponent<DizzinessBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<DizzinessBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Frozen:
                    buff = this.gameObject.GetComponent<FrozenBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<FrozenBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Petrifactionf:
                    buff = gameObject.GetComponent<PetrifactionfBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PetrifactionfBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Poisoning:
                    buff = gameObject.GetComponent<PoisoningBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PoisoningBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Hemorrhage:
                    buff = gameObject.GetComponent<HemorrhageBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<HemorrhageBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Paralysis:
                    buff = gameObject.GetComponent<ParalysisBuffBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ParalysisBuffBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Silence:
                    buff = gameObject.GetComponent<SilenceBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<SilenceBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Burning:
                    buff = gameObject.GetComponent<BurningBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BurningBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Bound:
                    buff = gameObject.GetComponent<BoundBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BoundBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Ridicule:
                    buff = gameObject.GetComponent<RidiculeBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<RidiculeBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Sleeping:
                    buff = gameObject.GetComponent<SleepingBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<SleepingBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Chaos:
                    buff = gameObject.GetComponent<ChaosBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ChaosBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Addict:
                    // In PvP fights the Addict case leaves buff null, so no component is added and
                    // AddBuff returns null.
                    if (!GameInfo.fightSType.isPvp)
                    {
                        buff = gameObject.GetComponent<AddictBuff>();
                        if (buff == null)
                        {
                            buff = gameObject.AddComponent<AddictBuff>();
                            buffs.Add(buff);
                        }
                    }
                    break;
                case BaseBuff.BuffType.Sheep:
                    buff = gameObject.GetComponent<TurnedSmallAnimalsBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<TurnedSmallAnimalsBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.HPMax:
                    buff = gameObject.GetComponent<HpMaxBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<HpMaxBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.PATK:
                    buff = gameObject.GetComponent<PATKBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PATKBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.MATK:
                    buff = gameObject.GetComponent<MATKBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MATKBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Pdef:
                    buff = gameObject.GetComponent<PdefBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PdefBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Mdef:
                    buff = gameObject.GetComponent<MdefBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MdefBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CritRate:
                    buff = gameObject.GetComponent<CritRateBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CritRateBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CritHurt:
                    buff = gameObject.GetComponent<CritHurtBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CritHurtBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.AtkSpeed:
                    buff = gameObject.GetComponent<AtkSpeedBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<AtkSpeedBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.HPAdd:
                    buff = gameObject.GetComponent<HPAddBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<HPAddBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.ReflexHurt:
                    buff = gameObject.GetComponent<ReflexHurtBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ReflexHurtBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Invincible:
                    buff = gameObject.GetComponent<InvincibleBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<InvincibleBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.SuperArmor:
                    buff = gameObject.GetComponent<SuperArmorBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<SuperArmorBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.ATK:
                    buff = gameObject.GetComponent<ATKBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ATKBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Def:
                    buff = gameObject.GetComponent<DefBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<DefBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CD:
                    buff = gameObject.GetComponent<CDBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CDBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Avatar:
                    buff = gameObject.GetComponent<AvatarBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<AvatarBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Call:
                    buff = gameObject.GetComponent<CallBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CallBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.TimeHandleBuff:
                    buff = gameObject.GetComponent<TimeHandleBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<TimeHandleBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.MoveSpd:
                    buff = gameObject.GetComponent<MoveSpdBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MoveSpdBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.MissRate:
                    buff = gameObject.GetComponent<MissRateBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MissRateBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Disperse:
                    buff = gameObject.GetComponent<DisperseBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<DisperseBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Becured:
                    buff = gameObject.GetComponent<BecuredBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BecuredBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Vampire:
                    buff = gameObject.GetComponent<VampireBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<VampireBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CritHurtSub:
                    buff = gameObject.GetComponent<CritHurtSubBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CritHurtSubBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.BuffHurtAdd:
                    buff = gameObject.GetComponent<BuffHurtAddBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BuffHurtAddBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.ShieldBlood:
                    buff = gameObject.GetComponent<ShieldBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ShieldBuff>();
                        buffs.Add(buff);
                    }
                    break;
                // Unlisted types add nothing and make AddBuff return null.
                default:
                    break;
            }

            if (buff != null)
            {
                baseBuffData = buff.AddBuff(eid, owner, buffType, data, property, obj);
                // Processes the buff once with -1 as the time step, right after the entry is
                // added, instead of waiting for the next FixedUpdate; anything this writes to the
                // flags and modifiers lasts until the next ResetInfo.
                buff.ProcessBuff(-1);
                // Sorts by descending order, so higher-order buffs are processed first in
                // FixedUpdate and OnHitArm; List.Sort is not stable, so buffs with equal order may
                // swap places.
                buffs.Sort((x1, x2) =>
                {
                    if (x1.order > x2.order)
                        return -1;
                    else if (x1.order < x2.order)
                        return 1;
                    else
                        return 0;
                });
            }


            return baseBuffData;
        }

        /// <summary>
        /// 受击
        /// </summary>
        public void OnHitArm(HurtVo hurt)
        {
            // Walks components in their sorted order and passes each data entry its owning
            // component together with the hit.
            for (int i = 0; i < buffs.Count; i++)
            {
                for (int j = 0; j < buffs[i].buffs.Count; j++)
                {
                    buffs[i].buffs[j].OnHitData(buffs[i], hurt);
                }
            }
        }

        public void RemoveAllBuff()
        {
            // Clears the flags and modifiers right away instead of leaving them set until the next
            // FixedUpdate.
            ResetInfo();
            // The i--, i++ pair keeps i at 0, so each pass handles and removes the head until the
            // list is empty; three buffs take three passes.
            for (int i = 0; i < buffs.Count; i--, i++)
            {
                for (int j = 0; j < buffs[i].buffs.Count; j++)
                {
                    // Every data entry is told to remove itself before the component's own
                    // RemoveBuff is queued.
                    buffs[i].buffs[j].RemoveBuffData(buffs[i]);
                }
                removeBuff.Add(buffs[i].RemoveBuff);
                buffs.RemoveAt(i);
            }
            // Drains the whole queue, including callbacks queued earlier and not yet run.
            for (int i = 0; i < removeBuff.Count; i--, i++)
            {
                removeBuff[i]();
                removeBuff.RemoveAt(i);
            }
        }

        public void RemoveBuffID(BaseBuff.BuffType bt)
        {
            // Walks backwards so RemoveAt does not shift elements that are still to be checked.
            // ResetInfo is not called here, so flags and modifiers set by the removed buff stay
            // until the next FixedUpdate clears them.
            for (int i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].buffType == bt)
                {
                    for (int j = 0; j < buffs[i].buffs.Count; j++)
                    {
                        buffs[i].buffs[j].RemoveBuffData(buffs[i]);
                    }
                    removeBuff.Add(buffs[i].RemoveBuff);
                    buffs.RemoveAt(i);
                }
            }
            for (int i = 0; i < removeBuff.Count; i--, i++)
            {
                removeBuff[i]();
                removeBuff.RemoveAt(i);
            }
        }


        /// <summary>
        /// 计算当前身上有被伤害加成buff的加成
        /// </summary>
        public float HurtBuffAddPro(BuffController buffer)
        {
            // The bool test on buffer uses UnityEngine.Object's conversion, which is false for
            // null and for a destroyed component.
            if (buffer && buffer.buffs != null && buffer.buffs.Count >= 1)
            {
                for (int i = 0; i < buffer.buffs.Count; i++)
                {
                    for (int j = 0; j < buffer.buffs[i].buffs.Count; j++)
                    {
                        // Compares the other controller's data entries with this controller's
                        // buffaddhurtTpye.
                        if (buffer.buffs[i].buffs[j].buffType == buffaddhurtTpye)
                        {
                            // Returns on the first match, so the bonus does not stack: with
                            // BuffAddHurt 0.2 and two matching entries on the other role the
                            // result is still 0.2.
                            return BuffAddHurt;
                        }
                    }
                }
            }

            return 0f;
        }

        /// <summary>
        /// Zeroes every flag and modifier, including HitRate and MissRate, before the buffs rebuild
        /// them.
        /// </summary>
        protected void ResetInfo()
        {
            // ridiculeTarget and buffaddhurtTpye are not cleared here and keep their last values.
            isCannotAddForce = false;
            isStopAnimation = false;
            isCannotChangeAnim = false;
            isCannotChangeAnimHit = false;
            isCannotMove = false;
            isFreeze = false;
            isSilence = false;
            isRidicule = false;
            isInvincible = false;
            isSuperArmor = false;
            isSteelBody = false;
            isChaos = false;
            isAddict = false;
            isChangeAnimal = false;
            HPMaxPercentage = 0f;
            PATKPercentage = 0f;
            MATKPercentage = 0f;
            ATKPercentage = 0f;
            MdefPercentage = 0f;
            PdefPercentage = 0f;
            DefPercentage = 0f;
            ATKSpeedPercentage = 0f;
            CritRatePercentage = 0f;
            HitRate = 0f;
            MissRate = 0f;

            ReflexHurtPercentage = 0f;
            CDPercentage = 0f;


            HPMaxAdd = 0f;
            PATKAdd = 0f;
            MATKAdd = 0f;
            MdefAdd = 0f;
            PdefAdd = 0f;
            DefAdd = 0f;

            ATKSpeedAdd = 0f;
            CritHurtAdd = 0f;
            CritHurtSub = 0f;
            ReflexHurtAdd = 0f;
            CDAdd = 0;
            MoveSpd = 0;
            BuffAddHurt = 0f;
        }

        /// <summary>
        /// Applies the summed modifiers to the object returned by p.Copy() and returns that object.
        /// Percentages multiply first and flat amounts are added after: hp 1000 with
        /// HPMaxPercentage 0.1 and HPMaxAdd 50 gives 1000 × 1.1 + 50 = 1150.
        /// </summary>
        public Property GetPro(Property p, int career)
        {
            var t = p.Copy();
            t.hp *= (1 + HPMaxPercentage);
            t.hp += HPMaxAdd;
            // Career 3 uses the magic attack modifiers and every other career uses the physical
            // ones; ATKPercentage applies to both, and the percentages add before multiplying, so
            // attack 200 with PATKPercentage 0.1 and ATKPercentage 0.05 gives 200 × 1.15 = 230
            // before PATKAdd.
            if (career != 3)
            {
                t.attack *= (1 + PATKPercentage + ATKPercentage);
                t.attack += PATKAdd;
            }
            else
            {
                t.attack *= (1 + MATKPercentage + ATKPercentage);
                t.attack += MATKAdd;
            }
            // DefPercentage and DefAdd count toward both magic and physical defence.
            t.mDef *= (1 + MdefPercentage + DefPercentage);
            t.mDef += (MdefAdd + DefAdd);
            t.pDef *= (1 + PdefPercentage + DefPercentage);
            t.pDef += (PdefAdd + DefAdd);
            t.critRate *= (1 + CritRatePercentage);

            t.hitRate *= (1 + HitRate);
            t.missRate *= (1 + MissRate);
            t.critDamageRate += CritHurtAdd;
            t.critReductionRate += CritHurtSub;
            t.critSub *= (1 + CritHurtAdd);

            t.reflexRate *= (1 + ReflexHurtPercentage);
            t.reflex += ReflexHurtAdd;
            t.cdRate *= (1 + CDPercentage);
            t.cd += CDAdd;
            t.moveSpd *= (1 + MoveSpd);
            // SetMin runs after every modifier, so it sees the final values.
            t.SetMin();
            return t;
        }
    }
}
