using System.Collections.Generic;
using LitJson;
using M.Effect;
using UnityEngine;

namespace Battle.Buff
{
    /// <summary>
    /// One component per buff type on a fighter. It holds the data entries of that type (one per
    /// source eid and buff id), advances them every step through ProcessBuff, and shows one effect
    /// for all of them. BuffController adds it, calls AddBuff and ProcessBuff, and calls RemoveBuff
    /// once ProcessBuff reports that no entry is left.
    /// </summary>
    public abstract class BaseBuff : MonoBehaviour
    {
        /// <summary>
        /// Buff kinds; the value is Base_skill_buff.type. 999 is the timer buff that CallBuff gives
        /// its summons.
        /// </summary>
        public enum BuffType
        {
            None = 0,
            Dizziness = 1,
            Frozen = 2,
            Petrifactionf = 3,
            Poisoning = 4,
            Hemorrhage = 5,
            Paralysis = 6,
            Silence = 7,
            Burning = 8,
            Bound = 9,
            Ridicule = 10,
            Sleeping = 11,
            Chaos = 12,
            Addict = 13,
            Sheep = 14,
            HPMax = 15,
            PATK = 16,
            MATK = 17,
            Pdef = 18,
            Mdef = 19,
            CritRate = 20,
            CritHurt = 21,
            AtkSpeed = 22,
            HPAdd = 23,
            ReflexHurt = 24,
            Invincible = 25,
            SuperArmor = 26,
            ATK = 27,
            Def = 28,
            CD = 29,
            Avatar = 30,
            Call = 31,
            MoveSpd = 32,
            MissRate = 33,
            Disperse = 34,
            Becured = 35,
            Vampire = 36,
            CritHurtSub = 37,
            BuffHurtAdd = 38,
            ShieldBlood = 39,
            TimeHandleBuff = 999,
        }

        /// <summary>
        /// Where the buff effect sits on the role: at its feet (Body) or above its head (Top).
        /// </summary>
        public enum TypyOfPosBuffEff
        {
            Body,
            Top,
        }

        /// <summary>
        /// One applied buff: its source, its json data, how long it lasts and how far it has run.
        /// </summary>
        public class BaseBuffData
        {
            public int eid;
            public UnityEngine.Object owner;
            public int buffId;
            public BuffType buffType;
            /// <summary>Base_skill_buff.state; 1 marks a debuff that Disperse may clear.</summary>
            public int state;
            public string buffData;
            public float duration;
            public float currentTime;
            public Property property;
            public User_skill_buff usb;
            public string effPath;
            public string effPath2;
            public string buffIconPath;
            public GameObject buffIcon;
            /// <summary>
            /// True: ImmediatelyProcessData runs on the first (negative delta) process call. Data
            /// that applies itself over time clears it in ResolveData.
            /// </summary>
            public bool useImmediately = true;
            /// <summary>Json key of the percentage value; "d" holds the flat value and "t" the interval.</summary>
            protected string percentageKey = "p";

            public BaseBuffData()
            {
            }

            /// <summary>
            /// Reads buffData; the base only shows the effect. Called on add and on every refresh.
            /// </summary>
            public virtual void ResolveData(BaseBuff buff)
            {
                buff.CreateEffect(this);
            }

            /// <summary>
            /// Advances the entry; false means it has run its time and is to be removed. A negative
            /// delta is the immediate call made right after adding: time does not move then.
            /// </summary>
            public virtual bool ProcessData(BaseBuff baseBuff, float deltaTime)
            {
                if (deltaTime < 0)
                {
                    if (useImmediately && currentTime == 0)
                    {
                        ImmediatelyProcessData(baseBuff, deltaTime);
                    }
                    return true;
                }
                currentTime += deltaTime;
                return currentTime < duration;
            }

            /// <summary>
            /// What the buff does at once when it is added (stun, freeze, icon).
            /// </summary>
            public virtual void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
            {
            }

            /// <summary>
            /// The holder was hit while the entry is active.
            /// </summary>
            public virtual void OnHitData(BaseBuff baseBuff, HurtVo hurt)
            {
            }

            /// <summary>
            /// Undoes what the entry shows: its icon goes unless another entry still uses it.
            /// </summary>
            public virtual void RemoveBuffData(BaseBuff buff)
            {
                if (buffIcon == null)
                {
                    return;
                }
                bool shared = false;
                for (int i = 0; i < buff.buffs.Count; i++)
                {
                    if (buff.buffs[i] != this && buff.buffs[i].buffIcon == buffIcon)
                    {
                        shared = true;
                        break;
                    }
                }
                if (!shared)
                {
                    buff.buffController.roleBase.RemoveBuffIcon(buffIcon);
                    GameObject.Destroy(buffIcon);
                }
                buffIcon = null;
            }
        }

        public BuffController buffController;
        public List<BaseBuffData> buffs = new List<BaseBuffData>();
        public BuffType buffType;
        /// <summary>Higher orders are processed first by BuffController.</summary>
        public int order;
        /// <summary>The looping effect shown while the buff lasts, its path, and the path played on removal.</summary>
        public GameObject buffEffect;
        public string currentBuff;
        public string destroyEffect;

        protected virtual TypyOfPosBuffEff typyOfPosBuffEff
        {
            get { return TypyOfPosBuffEff.Body; }
        }

        protected virtual void Awake()
        {
            buffController = GetComponent<BuffController>();
        }

        protected abstract BaseBuffData CreateBuffData();

        /// <summary>
        /// Advances every entry; an entry that has run its time is removed. False once none is left.
        /// </summary>
        public virtual bool ProcessBuff(float deltaTime)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                if (!buffs[i].ProcessData(this, deltaTime))
                {
                    if (i < buffs.Count)
                    {
                        BaseBuffData data = buffs[i];
                        buffs.RemoveAt(i);
                        data.RemoveBuffData(this);
                        i--;
                    }
                }
            }
            return buffs.Count > 0;
        }

        /// <summary>
        /// Adds an entry, or refreshes the one with the same eid and buff id: its time starts again
        /// with the new data, duration, owner and property.
        /// </summary>
        public virtual BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            if (buffController.roleBase.IsDie)
            {
                return null;
            }
            BaseBuffData buffData = buffs.Find(x => x.eid == eid && x.buffId == data.BaseSkillBuff.id);
            buffType = type;
            if (buffData == null)
            {
                buffData = CreateBuffData();
                buffData.property = property;
                buffData.buffType = type;
                InitBaseData(buffData, eid, owner, data);
                buffs.Add(buffData);
            }
            else
            {
                buffData.property = property;
                buffData.currentTime = 0;
                buffData.buffData = data.BaseSkillBuff.data;
                buffData.duration = data.Duration;
                buffData.owner = owner;
                buffData.usb = data;
                buffData.ResolveData(this);
            }
            return buffData;
        }

        /// <summary>
        /// Fills a new entry from the skill buff record and resolves its json data.
        /// </summary>
        protected void InitBaseData(BaseBuffData buffData, int eid, UnityEngine.Object owner, User_skill_buff data)
        {
            Base_skill_buff b = data.BaseSkillBuff;
            buffData.eid = eid;
            buffData.owner = owner;
            buffData.usb = data;
            buffData.buffId = b.id;
            buffData.state = b.state;
            buffData.buffData = b.data;
            buffData.effPath = b.eff;
            buffData.effPath2 = b.eff2;
            buffData.duration = data.Duration;
            buffData.currentTime = 0;
            buffData.ResolveData(this);
        }

        /// <summary>
        /// Shows the looping effect of the entry, unless the same effect is already shown.
        /// </summary>
        public virtual void CreateEffect(BaseBuffData data)
        {
            if (string.IsNullOrEmpty(data.effPath))
            {
                return;
            }
            if (buffEffect != null && buffEffect.activeSelf && currentBuff == data.effPath)
            {
                return;
            }
            ClearEffect();
            string path = data.effPath;
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/eff", path);
            if (prefab == null)
            {
                return;
            }
            EffectManager.I.RegisterAssetPool(path.GetHashCode(), prefab);
            RoleBase role = buffController.roleBase;
            Vector3 offset = Vector3.zero;
            if (typyOfPosBuffEff == TypyOfPosBuffEff.Top)
            {
                offset = new Vector3(0, role.getHrutHight() - 0.5f - role.m_transform.position.y, 0);
            }
            buffEffect = EffectManager.I.Create(path.GetHashCode(), role.m_transform.position + offset, Quaternion.identity, 1, true);
            EffectController ec = buffEffect.GetComponent<EffectController>();
            if (ec != null)
            {
                ec.SetTarget(role.m_transform, offset);
                ec.SetCheckLoop(true);
            }
            currentBuff = path;
            destroyEffect = data.effPath2;
        }

        /// <summary>
        /// Ends the shown effect.
        /// </summary>
        protected void ClearEffect()
        {
            if (buffEffect == null)
            {
                return;
            }
            EffectController ec = buffEffect.GetComponent<EffectController>();
            if (ec != null)
            {
                ec.SetLifeTime(0);
            }
            else
            {
                Destroy(buffEffect);
            }
            buffEffect = null;
            currentBuff = null;
        }

        /// <summary>
        /// The buff has ended: the effect ends, the end effect plays, and the component goes so
        /// that the next buff of its type starts fresh.
        /// </summary>
        public virtual void RemoveBuff()
        {
            // Entries that ran their time were removed by ProcessBuff; the callers that end a
            // buff early (RemoveAllBuff, RemoveBuffID) have already removed the data of the rest.
            buffs.Clear();
            ClearEffect();
            if (!string.IsNullOrEmpty(destroyEffect) && buffController != null && buffController.roleBase != null)
            {
                GameObject res = LoadManager.GetBundleAsset<GameObject>("fight/eff", destroyEffect);
                if (res != null)
                {
                    EffectManager.I.RegisterAssetPool(destroyEffect.GetHashCode(), res);
                    EffectManager.I.Create(destroyEffect.GetHashCode(), buffController.roleBase.m_transform.position, Quaternion.identity, 1f, true);
                }
            }
            Destroy(this);
        }
    }
}
