/*
 * Base state-machine behaviour that finds the BattleStageObject above its owner and uses it as its
 * IHit. Initialize runs base initialization only once a stage object has been found, and entering
 * a state triggers an update straight away.
 */
using UnityEngine;

namespace Battle.SMBehaviour.Common
{
    public class BattleStateTestData : CustomSMB
    {
        [SerializeField]
        protected BattleStageObject battleStageObject;

        public BattleStageObject BattleStageObject
        {
            get
            {
                return this.battleStageObject;
            }
        }
        protected IHit iHit;

        public IHit IHit
        {
            get
            {
                return this.iHit;
            }
        }

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (this.battleStageObject == null && this.owner != null)
                this.battleStageObject = this.owner.GetComponentInParent<BattleStageObject>();

            // Returning here skips base.Initialize, so nothing the base class sets up happens
            // while no stage object exists.
            if (this.battleStageObject == null)
                return;

            if (this.iHit == null)
                iHit = this.battleStageObject;

            base.Initialize(animator, stateInfo, layerIndex);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            // Running one update on entry means the entry frame is handled as well as later ones.
            this.OnStateUpdate(animator, stateInfo, layerIndex);
        }

        public virtual void LoadDataAsset()
        {

        }
    }
}
