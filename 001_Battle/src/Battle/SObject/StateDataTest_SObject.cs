/*
 * ScriptableObject assets holding per-state test data for hits, particles, projectiles and sounds.
 * Each subclass that needs prefabs overrides needPrefabs to rebuild one reused list of EffGobj
 * entries from its own data on every read; the base class and the sound class return null. Because
 * the same list object is cleared and refilled, a caller that keeps a previous result sees it
 * change on the next read.
 */
using System.Collections.Generic;
using UnityEngine;

using Battle;
using Battle.SMBehaviour;
using Battle.Commom;
using Battle.Enum;

namespace Battle.SObject
{
    using DarkTonic.MasterAudio;
    public class StateTestBase_SObject : ScriptableObject
    {
        protected List<EffGobj> _needPrefabsStr;
        public virtual List<EffGobj> needPrefabs
        {
            get
            {
                // Callers must allow for null here, which StateTestSoundEffect_SObject inherits
                // unchanged.
                return null;
            }
        }
    }

    public class StateTestSoundEffect_SObject : StateTestBase_SObject
    {
        public DynamicGroupMasterAudioKey masterAudioKey;
        public Common.SoundEffect[] soundEffects = { };

        //2018/05/16 因音效確認音效開始出現後沒關就在射磨嘈噓噓還是放三個一樣的音效，所以將放出去的音訊記錄下來, 下次出現時就stop掉
        public List<Common.PlaySoundResultInfo> playSoundResultInfos = new List<Common.PlaySoundResultInfo>();
    }

    /// <summary>
    /// 技巧檢視工具之狀態機執行檔案
    /// </summary>
    public class StateTestHit_SObject : StateTestBase_SObject
    {
        /// <summary>
        /// Auto-properties such as isHit and linkAnimationCasted are not serialized, so they act as
        /// runtime flags that start false.
        /// </summary>
        public bool isHit { get; set; }
        public DynamicGroupMasterAudioKey masterAudioKey;

        public BlockArea blockableArea = new BlockArea();

        public Hit[] hits = { };

        public HitStageObjectInfo hitGameObjectInfo = new HitStageObjectInfo();
        public HitStageObjectInfo blockAreaGameObjectInfo = new HitStageObjectInfo();

        public LinkAnimation[] linkAnimations = { };
        public bool linkAnimationCasted { get; set; }

        /// <summary>
        /// Maps each Hit to the HitTriggerControllers recorded for it. Hit is the dictionary key,
        /// so lookups use that type's equality.
        /// </summary>
        public Dictionary<Hit, List<HitTriggerController>> hitTriggerControllerDict = new Dictionary<Hit,List<HitTriggerController>>();
        public override List<EffGobj> needPrefabs
        {
            get
            {
                // Created lazily once and cleared on each later read, so no new list is allocated
                // per call.
                if (this._needPrefabsStr == null)
                    this._needPrefabsStr = new List<EffGobj>();
                else
                    this._needPrefabsStr.Clear();
                // For example, two hits with three triggers and one effect each give eight
                // entries; duplicates are not removed.
                for (int i = 0, iLen = this.hits.Length; i < iLen; i++)
                {
                    for (int j = 0, jLen = this.hits[i].hitTriggers.Length; j < jLen; j++)
                    {
                        this._needPrefabsStr.Add(this.hits[i].hitTriggers[j].triggerPrefabVo);
                    }
                    for (int j = 0, jLen = this.hits[i].hitEffects.Length; j < jLen; j++)
                    {
                        this._needPrefabsStr.Add(this.hits[i].hitEffects[j].hitParticleVo);
                    }
                }

                return this._needPrefabsStr;
            }
        }
    }


    /// <summary>
    /// 技巧檢視工具之狀態機執行檔案-粒子現象
    /// </summary>
    public class StateTestParticleEffect_SObject : StateTestBase_SObject
    {

        public StateParticleEffect[] data = { };

        public List<SMBCreatePrefabResoultInfo> effectResoultInfo = new List<SMBCreatePrefabResoultInfo>();

        public override List<EffGobj> needPrefabs
        {
            get
            {
                if (this._needPrefabsStr == null)
                    this._needPrefabsStr = new List<EffGobj>();
                else
                    this._needPrefabsStr.Clear();
                // One entry per data element, so the list length equals data.Length.
                for (int i = 0, iLen = this.data.Length; i < iLen; i++)
                {
                    this._needPrefabsStr.Add(this.data[i].particleEffect.prefabVo);
                }
                return this._needPrefabsStr;
            }
        }
    }

    public class StateTestProjectile_SObject : StateTestBase_SObject
    {
        public DynamicGroupMasterAudioKey masterAudioKey;
        public Projectile[] data = { };
        public override List<EffGobj> needPrefabs
        {
            get
            {
                if (this._needPrefabsStr == null)
                    this._needPrefabsStr = new List<EffGobj>();
                else
                    this._needPrefabsStr.Clear();
                // Each projectile adds three entries plus one per hit effect; two projectiles with
                // zero and two hit effects give 3 + 3 + 2 = 8 entries.
                for (int i = 0, iLen = this.data.Length; i < iLen; i++)
                {
                    this._needPrefabsStr.Add(this.data[i].projectilePrefabVo);
                    this._needPrefabsStr.Add(this.data[i].impactPrefabVo);
                    this._needPrefabsStr.Add(this.data[i].hitGroundPrefabVo);
                    for (int j = 0, jLen = this.data[i].hitEffects.Length; j < jLen; j++)
                    {
                        this._needPrefabsStr.Add(this.data[i].hitEffects[j].hitParticleVo);
                    }
                }
                return this._needPrefabsStr;
            }
        }
    }

}
