/*
 * Camera settings for a state. On initialization the state registers itself with the
 * IStateTestCamera component on the stage object, and on exit it registers null. The component
 * lookup happens once and is cached in iState.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Battle.SMBehaviour.Common
{
    /// <summary>
    /// 技巧檢視工具之狀態機執行檔案專用-鏡頭
    /// </summary>
    public class StateTestCamera : BattleStateTestData
    {
        public float timeStartZoom;
        public float timeStartHold;
        public float timeEndHold;
        public float cameraSize;
        public bool isAdd = true;

        protected IStateTestCamera iState;

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);
            if (this.iState == null)
                this.iState = this.battleStageObject.GetComponent<IStateTestCamera>();
            this.iState.IStateCameraCreate(this);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            if (this.iState == null)
                this.iState = this.battleStageObject.GetComponent<IStateTestCamera>();
            // Exit hands null to the same method that received this instance on initialization.
            this.iState.IStateCameraCreate(null);
        }
    }
}
