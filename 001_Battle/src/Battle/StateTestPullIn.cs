/*
 * Configures pull-in behaviour for an animator state and removes objects it tracks when the state
 * exits. PullInInfo is the serializable record: timing, a prefab, force and stop settings, target
 * types, and the same anchor, offset, rotation and parent options used by the effect and
 * projectile behaviours. StateTestPullIn copies its array in Initialize, and on each update hands
 * control to an optional IStateTestPullIn component found on the stage object. On exit,
 * CleanPullIn destroys GameObjects in createPrefabResoultInfo whose window the exit cuts short,
 * and then currentData is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using Battle.SObject;

namespace Battle
{
    [Serializable]
    public class PullInInfo
    {
        public float castingTime;
        /// <summary>
        /// A property rather than a field, so Unity's serializer does not save it with the asset.
        /// </summary>
        public bool casted { get; set; }
        public float endTime = -0.01f;
        public GameObject pullInfoPrefab;
        public float delayTime;
        public bool useForceDirY;
        public bool useForceDirection;

        public bool resetForceOndestroy;
        public Vector3 forcePosOffset;

        public bool hitLockTarget;
        public bool setPullOwner;
        /// <summary>
        /// Flag enum: the default combines the Opponent, NoSelf and Target bits.
        /// </summary>
        public Battle.Enum.GetTargetType getTargetType = Battle.Enum.GetTargetType.Opponent | Battle.Enum.GetTargetType.NoSelf | Battle.Enum.GetTargetType.Target;

        public float duration = 0.02f;
        public float gravityScale = 1f;
        public bool useStopDistance = true;
        public float stopDistance = 0.1f;

        /// <summary>
        /// Each record starts with its own Force instance, so records do not share one force
        /// object.
        /// </summary>
        public com.ootii.Physics.Force pullInForce = new com.ootii.Physics.Force();

        //角色位置偏移
        public Battle.Enum.Space parent = Battle.Enum.Space.Self;

        //攻击者位置偏移
        public Battle.Enum.Space positionOffSetSpace = Battle.Enum.Space.Self;

        //攻击者旋转角度
        public Battle.Enum.Space rotationSpace = Battle.Enum.Space.Root;

        public Battle.Enum.GetTargetType spawnEffectTargetType = Battle.Enum.GetTargetType.Opponent | Battle.Enum.GetTargetType.NoSelf | Battle.Enum.GetTargetType.Target;
        public Battle.Enum.GameObjectBasedUpon basedUpon;        
        public Battle.Enum.GameObjectBasedUpon baseUponRotation;
        public Battle.Enum.GameObjectBasedUpon baseUponPosition;
        public Vector3 positionOffSet;
        public Quaternion rotation;
        public string customBodyPart;
    }

    public class StateTestPullIn : Battle.SMBehaviour.Common.BattleStateTestData
    {
        /// <summary>
        /// Defaults to an empty array. The inspector-set array is copied into currentData per run.
        /// </summary>
        public PullInInfo[] data = new PullInInfo[0];
        [NonSerialized]
        protected PullInInfo[] currentData;
        /// <summary>
        /// Public and filled from the stage object only while unset, so a hook assigned beforehand
        /// is kept.
        /// </summary>
        public IStateTestPullIn iStateTestPullIn;

        /// <summary>
        /// Records of created objects with their start and end times. It sits on the behaviour
        /// rather than in currentData, so records stay until CleanPullIn prunes them.
        /// </summary>
        public List<SMBCreatePrefabResoultInfo> createPrefabResoultInfo = new List<SMBCreatePrefabResoultInfo>();

        public PullInInfo[] CurrentData
        {
            get { return currentData; }
        }

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);

            if (battleStageObject == null)
            {
                return;
            }

            if (iStateTestPullIn == null)
            {
                iStateTestPullIn = battleStageObject.GetComponent<IStateTestPullIn>();
            }

            if (data == null)
            {
                return;
            }

            // as yields null if the clone is not a PullInInfo array, and the exit cleanup then
            // does nothing.
            currentData = CloneObject.Clone(data) as PullInInfo[];
        }
        
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }
        
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            if (!doUpdate || !isInitData)
            {
                return;
            }

            // Without a hit owner, the hook is not consulted for this update.
            if (iHit == null)
            {                
                return;
            }            

            // The hook receives the animator arguments and this instance. A true result means it
            // handled the update.
            if (iStateTestPullIn == null || !iStateTestPullIn.ISTestPullIn(animator, stateInfo, layerIndex, this))
            {
            }            
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // Must run before currentData is cleared, because CleanPullIn returns at once when
            // currentData is null, even if records remain.
            CleanPullIn(stateInfo);
            currentData = null;
        }

        /// <summary>
        /// Walks the records, stepping i back after each RemoveAt. Records not yet started are
        /// kept. Records inside their window have their object passed to GameObject.Destroy and are
        /// removed. Expired records are only removed. For example, a 0.2–0.6 record is destroyed on
        /// exit at 0.4 but only dropped on exit at 0.7.
        /// </summary>
        void CleanPullIn(AnimatorStateInfo stateInfo)
        {
            if (currentData == null)
            {
                return;
            }

            float stateTime = StateInfoLength(animator, this.stateInfo);
            for (int i = 0; i < createPrefabResoultInfo.Count; i++)
            {
                if (stateTime >= createPrefabResoultInfo[i].castingTime)
                {
                    if (stateTime < createPrefabResoultInfo[i].endTime)
                    {
                        if (createPrefabResoultInfo[i].gameobject != null)
                        {
                            if (createPrefabResoultInfo[i].gameobject)
                            {
                                GameObject.Destroy(createPrefabResoultInfo[i].gameobject);
                            }

                            createPrefabResoultInfo.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            createPrefabResoultInfo.RemoveAt(i);
                            i--;
                        }
                    }
                    else if (stateTime >= createPrefabResoultInfo[i].endTime)
                    {
                        createPrefabResoultInfo.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }    
}
