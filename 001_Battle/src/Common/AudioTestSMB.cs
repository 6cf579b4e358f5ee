/*
 * Plays sounds at set points in an animator state and fades out those still inside their active
 * window when the state is left or set up again. OnStateEnter caches the animator's
 * DynamicGroupMasterAudioKey. OnStateUpdate fires each due, uncast entry of a cloned working array
 * through MasterAudio and records timed plays in a shared list. CleanUpAudio walks that list from
 * Initialize and OnStateExit, fading or dropping entries by the state's current elapsed value.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

namespace Common
{
    public class AudioTestSMB : CustomSMB
    {
        /// <summary>
        /// Looked up once, on the first OnStateEnter where it is still null, and only used for
        /// sounds with useDynamicKey set.
        /// </summary>
        private DynamicGroupMasterAudioKey masterAudioKey;
        public SoundEffect[] soundEffects = new SoundEffect[0];
        /// <summary>
        /// Working copy rebuilt from soundEffects on each Initialize; only this copy's casted flags
        /// are set during playback.
        /// </summary>
        public SoundEffect[] currentSoundEffects = new SoundEffect[0];
        /// <summary>
        /// Plays whose endTime is past their castingTime, kept so CleanUpAudio can fade them out.
        /// </summary>
        List<PlaySoundResultInfo> playSoundResultInfos = new List<PlaySoundResultInfo>();

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);

            // Cloning before cleanup lets this run's casted flags be set without touching the
            // configured soundEffects array.
            this.currentSoundEffects = (SoundEffect[])CloneObject.Clone(this.soundEffects);
            CleanUpAudio(stateInfo);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (masterAudioKey == null)
            {
                masterAudioKey = animator.GetComponent<DynamicGroupMasterAudioKey>();
            }
            
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            if (!doUpdate || !isInitData)
                return;

            // Both castingTime and endTime are compared against this value.
            float stateInfoLength = StateInfoLength(animator, this.stateInfo);

            foreach (SoundEffect soundEffect in currentSoundEffects)
            {
                if (!soundEffect.casted)
                {
                    if (stateInfoLength >= soundEffect.castingTime)
                    {
                        if (soundEffect.soundNames != null && soundEffect.soundNames.Length > 0 && MasterAudio.SafeInstance != null)
                        {
                            // One name is picked at random per firing, so repeated entries can
                            // vary.
                            string soundName = M.Common.Util.Random.GetRandom<string>(soundEffect.soundNames);
                            if (soundEffect.useDynamicKey && masterAudioKey != null && !string.IsNullOrEmpty(masterAudioKey.key))
                            {
                                // With name "Hit" and key "A", the group played is "HitA".
                                soundName = string.Format("{0}{1}", soundName, masterAudioKey.key);
                            }
                            if (soundEffect.isSound3D)
                            {
                                PlaySoundResult playSoundResult3D = MasterAudio.PlaySound3DAtTransform(soundName, animator.transform);
                                if(soundEffect.endTime > soundEffect.castingTime)
                                {
                                    PlaySoundResultInfo playSoundResultInfo = new PlaySoundResultInfo();
                                    playSoundResultInfo.soundResult = playSoundResult3D;
                                    // Records the elapsed value when the sound actually started,
                                    // which can be later than the configured castingTime.
                                    playSoundResultInfo.castingTime = stateInfoLength;
                                    playSoundResultInfo.endTime = soundEffect.endTime;
                                    playSoundResultInfos.Add(playSoundResultInfo);
                                }
                            }
                            else
                            {
                                PlaySoundResult playSoundResult = MasterAudio.PlaySound(soundName);
                                if (soundEffect.endTime > soundEffect.castingTime)
                                {
                                    PlaySoundResultInfo playSoundResultInfo = new PlaySoundResultInfo();
                                    playSoundResultInfo.soundResult = playSoundResult;
                                    playSoundResultInfo.castingTime = stateInfoLength;
                                    playSoundResultInfo.endTime = soundEffect.endTime;
                                    playSoundResultInfos.Add(playSoundResultInfo);
                                }
                            }
                        }
                        // Set even when no sound could play, because the names were empty or
                        // MasterAudio was absent, so the entry is not retried.
                        soundEffect.casted = true;
                    }
                }
            }

            CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            if(isInitData)
            {
                CleanUpAudio(this.stateInfo);
            }
        }

        void CleanUpAudio(AnimatorStateInfo stateInfo)
        {
            // Reads this.stateInfo rather than its parameter.
            float stateInfoLength = StateInfoLength(animator, this.stateInfo);

            for (int i = 0; i < playSoundResultInfos.Count; i++)
            {
                // Records that started after the current elapsed value are kept. For example, with
                // a start of 0.25 and endTime 0.8, cleanup at 0.5 fades the sound over 0.1 and
                // removes it, cleanup at 0.9 removes it without fading, and cleanup at 0.1 keeps
                // it.
                if (stateInfoLength >= playSoundResultInfos[i].castingTime)
                {
                    if(stateInfoLength < playSoundResultInfos[i].endTime)
                    {
                        if (playSoundResultInfos[i].soundResult != null)
                        {
                            if(playSoundResultInfos[i].soundResult.ActingVariation.IsPlaying)
                                playSoundResultInfos[i].soundResult.ActingVariation.FadeOutNow(0.1f);

                            playSoundResultInfos.RemoveAt(i);
                            // Stepping back keeps the index on the element that moved into the
                            // removed slot.
                            i--;
                        }
                        else
                        {
                            playSoundResultInfos.RemoveAt(i);
                            i--;
                        }

                    }
                    else
                    {
                        playSoundResultInfos.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }
}
