/*
 * Plays sounds at set times in an animator state, and fades out the ones whose window is cut short
 * by leaving the state. Initialize clones the assigned asset and takes a
 * DynamicGroupMasterAudioKey from the animator when the asset has none. It also looks up an
 * optional IStateTestSoundEffect hook that can take over an update or a single sound. Each update
 * plays every due entry once through InGameSoundManager, either in 3D at the stage object or as a
 * plain sound. Results of entries with an endTime past their castingTime go into
 * playSoundResultInfos for CleanUpAudio.
 */
using System;
using UnityEngine;
using M;
using M.Common;
using DarkTonic.MasterAudio;
using Battle.SObject;

namespace Battle.SMBehaviour.Common
{
    public class StateTestSoundEffect : BattleStateTestData
    {
        public StateTestSoundEffect_SObject data;
        /// <summary>
        /// Per-run clone of data. casted flags and play records are written here, not on the shared
        /// asset.
        /// </summary>
        public StateTestSoundEffect_SObject currentData;
        protected IStateTestSoundEffect iStateTestSoundEffect;

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);

            if (battleStageObject == null)
            {
                return;
            }

            if (iStateTestSoundEffect == null)
            {
                iStateTestSoundEffect = battleStageObject.GetComponent<IStateTestSoundEffect>();
            }            

            if (data == null)
            {
                return;
            }

            currentData = UnityEngine.GameObject.Instantiate<StateTestSoundEffect_SObject>(data);

            // The animator's key is used only when the asset has none. It supplies the suffix for
            // dynamic sound names.
            if (currentData.masterAudioKey == null)
            {
                currentData.masterAudioKey = animator.GetComponent<DynamicGroupMasterAudioKey>();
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

            if (battleStageObject == null)
            {
                return;
            }

            if (currentData == null)
            {
                return;
            }            

            // A true result from the hook means it handled this update, and no entry is played
            // here.
            if (iStateTestSoundEffect == null || !iStateTestSoundEffect.ISTestSoundEffect(animator, stateInfo, layerIndex, this))
            {
                float currentTime = StateInfoLength(animator, stateInfo);

                int i;
                for (i = 0; i < currentData.soundEffects.Length; i++)
                {
                    // An entry is due once the state time reaches castingTime. casted is set after
                    // this block whatever happens, so an entry with no names, or one due while no
                    // MasterAudio instance exists, is used up and never retried.
                    if (!currentData.soundEffects[i].casted && currentTime >= currentData.soundEffects[i].castingTime)
                    {
                        if (currentData.soundEffects[i].soundNames != null && currentData.soundEffects[i].soundNames.Length > 0)
                        {
                            if (MasterAudio.SafeInstance != null)
                            {                                
                                // The hook may play this entry itself and return true. In that
                                // case no result is recorded for cleanup.
                                if (iStateTestSoundEffect == null || !iStateTestSoundEffect.ISPlaySoundEffect(currentData.soundEffects[i]))
                                {
                                    // One name is picked at random from soundNames. With
                                    // useDynamicKey and a non-empty key, the key is appended:
                                    // "Swing" with key "_B" becomes "Swing_B".
                                    string soundName = M.Common.Util.Random.GetRandom<string>(currentData.soundEffects[i].soundNames);

                                    if (currentData.soundEffects[i].useDynamicKey && currentData.masterAudioKey != null && !string.IsNullOrEmpty(currentData.masterAudioKey.key))
                                    {
                                        soundName += currentData.masterAudioKey.key;
                                    }                                    

                                    if (currentData.soundEffects[i].isSound3D)
                                    {
                                        // 3D sounds play at the stage object's position at the
                                        // moment of casting, not at a transform that follows it.
                                        PlaySoundResult soundResult = InGameSoundManager.I.PlaySound3DAtVector3(soundName, battleStageObject.m_transform.position);
                                        // The recorded castingTime is the actual play time. For
                                        // example, played at 0.42 with endTime 1.0, the record
                                        // holds 0.42 and 1.0.
                                        if (currentData.soundEffects[i].endTime > currentData.soundEffects[i].castingTime)
                                        {
                                            global::Common.PlaySoundResultInfo pr = new global::Common.PlaySoundResultInfo();
                                            pr.soundResult = soundResult;
                                            pr.castingTime = currentTime;
                                            pr.endTime = currentData.soundEffects[i].endTime;

                                            currentData.playSoundResultInfos.Add(pr);
                                        }
                                    }
                                    else
                                    {
                                        PlaySoundResult soundResult = InGameSoundManager.I.PlaySound(soundName);
                                        if (currentData.soundEffects[i].endTime > currentData.soundEffects[i].castingTime)
                                        {
                                            global::Common.PlaySoundResultInfo pr = new global::Common.PlaySoundResultInfo();
                                            pr.soundResult = soundResult;
                                            pr.castingTime = currentTime;
                                            pr.endTime = currentData.soundEffects[i].endTime;

                                            currentData.playSoundResultInfos.Add(pr);
                                        }
                                    }
                                }                                
                            }
                        }
                        currentData.soundEffects[i].casted = true;
                    }
                }
            }

            CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // Cleanup reads currentData, which remains set after exit.
            CleanUpAudio(animator, this.stateInfo);
        }

        /// <summary>
        /// Walks the records, stepping i back after each RemoveAt so none is skipped. Records not
        /// yet started are kept. Records inside their window have a still-playing variation faded
        /// out over 0.1 seconds. Expired records are only removed. For example, a 0.42–1.0 record
        /// fades on exit at 0.7 but is just dropped on exit at 1.2.
        /// </summary>
        void CleanUpAudio(Animator animator, AnimatorStateInfo stateInfo)
        {
            if (currentData == null)
            {
                return;
            }

            float stateTime = StateInfoLength(animator, this.stateInfo);
            for (int i = 0; i < currentData.playSoundResultInfos.Count; i++)
            {                
                if (stateTime >= currentData.playSoundResultInfos[i].castingTime)
                {
                    if (stateTime < currentData.playSoundResultInfos[i].endTime)
                    {
                        if (currentData.playSoundResultInfos[i].soundResult != null)
                        {
                            if (currentData.playSoundResultInfos[i].soundResult.ActingVariation.IsPlaying)
                            {
                                currentData.playSoundResultInfos[i].soundResult.ActingVariation.FadeOutNow(0.1f);
                            }

                            currentData.playSoundResultInfos.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            currentData.playSoundResultInfos.RemoveAt(i);
                            i--;
                        }
                    }
                    else if (stateTime >= currentData.playSoundResultInfos[i].endTime)
                    {
                        currentData.playSoundResultInfos.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }
}
