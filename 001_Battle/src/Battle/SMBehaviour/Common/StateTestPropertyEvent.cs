/*
 * Holds timed property-change settings for an animator state and passes them, through this
 * behaviour instance, to an ITestStatePropertyEvent component on the stage object.
 * PropertyEventInfo is the serializable record: flags beside values for invincibility, steel body,
 * gravity, armor, shaking and root motion, each with a castingTime. StateTestPropertyEvent copies
 * its array in Initialize, then offers itself to the hook on every update and again on exit.
 */
using System;
using UnityEngine;
using Battle.SMBehaviour;
using Battle.Enum;

namespace Battle.SMBehaviour.Common
{
    [Serializable]
    public class PropertyEventInfo
    {
        public float castingTime;
        /// <summary>
        /// A property rather than a field, so Unity's serializer does not save it with the asset.
        /// </summary>
        public bool casted { get; set; }
        public bool changeInvincible;
        public bool invincible;

        public bool changeSteelBody;
        public bool steelBody;

        public bool changeGravity;
        public float gravityScale = 1f;

        public bool changeArmor;
        public bool armor;

        public bool doShake;
        public Battle.Enum.ShakeType shakeType = Battle.Enum.ShakeType.None;
        public float shakeDensity = 0.2f;
        public float shakeTime = 0.15f;

        public bool changeRootMotionInfo;
        public bool applyRootMotion;
        public bool clearForce;
        public bool setVelocityZero;
        public Vector3 rootMotionDeltaPositionScale = Vector3.one;
    }

    public class StateTestPropertyEvent : BattleStateTestData
    {        
        /// <summary>
        /// Defaults to an empty array rather than null.
        /// </summary>
        public PropertyEventInfo[] data = new PropertyEventInfo[0];
        private PropertyEventInfo[] currentData;
        protected ITestStatePropertyEvent iTestStatePropertyEvent;

        public PropertyEventInfo[] CurrentData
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

            if (data == null)
            {
                return;
            }

            // as yields null if the clone is not a PropertyEventInfo array, and OnStateUpdate then
            // returns early.
            currentData = CloneObject.Clone(data) as PropertyEventInfo[];

            if (iTestStatePropertyEvent == null)
            {
                iTestStatePropertyEvent = battleStageObject.GetComponent<ITestStatePropertyEvent>();
            }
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

            // A hit owner and a copied array are both needed before the hook is consulted.
            if (iHit == null || currentData == null)
            {                
                return;
            }

            float currentTime = StateInfoLength(animator, stateInfo);

            // The hook receives the animator arguments and this instance. A true result means it
            // handled the update.
            if (iTestStatePropertyEvent == null || !iTestStatePropertyEvent.ISTestStatePropertyEvent(animator, stateInfo, layerIndex, this))
            {
            }            
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            // On exit, the hook gets a separate call with the same arguments.
            if (iTestStatePropertyEvent == null || !iTestStatePropertyEvent.ISTestStatePropertyEventExit(animator, stateInfo, layerIndex, this))
            {
            }
        }
    }
}
