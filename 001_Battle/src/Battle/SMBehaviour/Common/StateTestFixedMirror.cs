/*
 * Runs fixed-mirror effects from an animator state. Each entry of data has a time window: when the
 * state's normalized time first falls inside it, FixedMirrorManager.FixedMirror starts on the
 * stage object's GameObject, and ResetFixedMirror undoes it at the window's end or on state exit
 * unless the entry is already marked finished. Initialize builds currentData from data and caches
 * an IStateTestFixedMirror component found on the stage object. Update and exit ask that component
 * first, and a true answer skips the built-in handling for that call, though CheckNextLoop still
 * runs.
 */
using UnityEngine;

namespace Battle.SMBehaviour.Common
{
    /// <summary>
    /// 固定镜面
    /// </summary>
    public class StateTestFixedMirror : BattleStateTestData
    {
        /// <summary>
        /// 数据
        /// </summary>
        public StateTestFixedMirrorInfo[] data = new StateTestFixedMirrorInfo[0];
        protected StateTestFixedMirrorInfo[] currentData;
        /// <summary>
        /// Exposes the working entries to IStateTestFixedMirror handlers, which are passed this
        /// behaviour.
        /// </summary>
        public StateTestFixedMirrorInfo[] CurrentData{
            get
            {
                return currentData;
            }
        }

        protected IStateTestFixedMirror iStateTestFixedMirror;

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

            // Update reads and marks the entries of currentData; data itself is only read here.
            currentData = CloneObject.Clone(data) as StateTestFixedMirrorInfo[];
            // The lookup runs only while no component is cached, so later Initialize calls keep
            // the first one found.
            if(iStateTestFixedMirror == null)
            {
                iStateTestFixedMirror = battleStageObject.GetComponent<IStateTestFixedMirror>();
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);

        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            if (!doUpdate || !isInitData || battleStageObject == null)
            {
                return;
            }
            // A null interface means there is no override, so the built-in handling runs.
            if (iStateTestFixedMirror != null && !iStateTestFixedMirror.ISTestFixedMirror(animator, stateInfo, layerIndex, this))
            {
                float normalizedTime = StateInfoLength(animator, stateInfo);
                for (int i = 0; i < currentData.Length; i++)
                {
                    // An entry starts only in a frame whose time lies in [activeTimeBegin,
                    // activeTimeEnd). With a window of 0.2 to 0.6 it starts at, say, 0.25, but if
                    // one frame jumps from 0.1 to 0.7 it never starts.
                    if (!currentData[i].casted && normalizedTime >= currentData[i].activeTimeBegin && normalizedTime < currentData[i].activeTimeEnd)
                    {
                        // Three cases follow. With a delay, the mirror starts later and castedEnd
                        // stays false, so the window end still resets it. With only a duration, it
                        // starts now and castedEnd is set at once, so no reset is issued here or
                        // on exit. With neither, it runs until the reset.
                        currentData[i].casted = true;

                        //执行固定镜面
                        if (currentData[i].delay > 0)
                        {
                            // The local holds this entry for the delayed lambda. A lambda reading
                            // currentData[i] would use whatever i and currentData hold when it
                            // runs, after the loop has moved on and possibly after exit has set
                            // currentData to null.
                            StateTestFixedMirrorInfo _currentData = currentData[i];
                            M.BaseISingleton<DelayActionManager>.I.DelayAction(DelayedActionType.FixedMirror, () =>
                            {
                                M.BaseISingleton<FixedMirrorManager>.I.FixedMirror(battleStageObject.gameObject, animator, _currentData.animatorSpeed, _currentData.fixedMirrorSpeed, _currentData.duration, DelayedActionType.None);
                            },currentData[i].delay, true);
                        }
                        else if (currentData[i].duration > 0)
                        {
                            M.BaseISingleton<FixedMirrorManager>.I.FixedMirror(battleStageObject.gameObject, animator, currentData[i].animatorSpeed, currentData[i].fixedMirrorSpeed, currentData[i].duration, DelayedActionType.None);
                            currentData[i].castedEnd = true;
                        }
                        else
                        {
                            M.BaseISingleton<FixedMirrorManager>.I.FixedMirror(battleStageObject.gameObject, animator, currentData[i].animatorSpeed, currentData[i].fixedMirrorSpeed);
                        }
                    }
                    else if (currentData[i].casted && !currentData[i].castedEnd && normalizedTime >= currentData[i].activeTimeEnd)
                    {
                        // Reached only in a later frame than the start, once time reaches
                        // activeTimeEnd; castedEnd limits this to one reset per entry.
                        currentData[i].castedEnd = true;
                        M.BaseISingleton<FixedMirrorManager>.I.ResetFixedMirror(battleStageObject.gameObject, animator);
                    }
                }
            }
            CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            // Each entry that was started but not finished at exit gets one ResetFixedMirror call.
            if (!iStateTestFixedMirror.ISTestFixedMirrorExit(animator, stateInfo, layerIndex, this))
            {
                for (int i = 0; i < currentData.Length; i++)
                {
                    if (currentData[i].casted && !currentData[i].castedEnd )
                    {
                        M.BaseISingleton<FixedMirrorManager>.I.ResetFixedMirror(battleStageObject.gameObject, animator);
                    }
                }
            }

            // currentData stays null until the next Initialize builds it again.
            currentData = null;
        }
    }
}
