/*
 * Collects small data types for state-driven effects, plus one MonoBehaviour.
 * SMBCreatePrefabResoultInfo and StateParticleEffect pair a prefab or particle with start and end
 * times, and ShakeEffectInfo holds shake timing. DefaultHitParticle settles a key string during
 * Awake and Start, then copies it into every hit effect that has no sound key of its own.
 */
using System;
using UnityEngine;

using Battle;

using SimpleSQL;
using M;

public class SMBCreatePrefabResoultInfo
{
    public GameObject gameobject = null;
    //儲存Prefab的開始時間
    public float castingTime = -0.01f;
    //效果刪除時間
    public float endTime = -0.01f;

}
//Particle
namespace Battle
{
    [Serializable]
    public class StateParticleEffect
    {
        public bool casted { get; set; }
        /// <summary>
        /// 這一個粒子現象在哪一個Local Time上產生
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("castingFrame")]

        public float castingTime;

        public ParticleInfo particleEffect;

        /// <summary>
        /// 這一個粒子現象在哪一個Local Time上結束
        /// </summary>
        public float endTime = -0.01f;
    }
}

namespace Battle
{
    using Battle.Commom;


    public class DefaultHitParticle : MonoBehaviour
    {
        [SerializeField]
        protected DarkTonic.MasterAudio.DynamicGroupMasterAudioKey masterAudioKey;
        public GameObject keyGameObject;
        public HitEffectOptions[] hitEffects = { };
        public string key = string.Empty;
        public bool autoSetKey = true;
        /// <summary>
        /// Key resolution: a key set in the inspector wins. Otherwise keyGameObject's hash code is
        /// used, or, when keyGameObject is null and autoSetKey is on, this GameObject's own hash
        /// code.
        /// </summary>
        void Awake()
        {

            if (string.IsNullOrEmpty(key))
            {
                if (keyGameObject == null)
                {
                    if (autoSetKey)
                    {
                        key = this.gameObject.GetHashCode().ToString();
                    }
                }
                else
                {
                    key = keyGameObject.GetHashCode().ToString();
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            // Reached only when Awake left the key empty, that is with no keyGameObject and
            // autoSetKey off; the key then comes from a DynamicGroupMasterAudioKey on this
            // GameObject.
            if (string.IsNullOrEmpty(key))
            {
                masterAudioKey = this.GetComponent<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
                key = masterAudioKey.key;

            }
            if (hitEffects != null)
            {
                for (int i = 0; i < hitEffects.Length; i++)
                {
                    // Keys already set on an effect are kept, so only blank entries inherit this
                    // component's key.
                    if (string.IsNullOrEmpty(hitEffects[i].hitSoundKey))
                    {
                        hitEffects[i].hitSoundKey = this.key;
                    }
                }
            }
        }
    }
}

//Shake
namespace Battle.Effect
{
    [Serializable]
    public class ShakeEffectInfo
    {
        public bool casted { get; set; }
        public float currentTime { get; set; }
        /// <summary>
        /// 晃動時間
        /// </summary>
        public float shakeTime = .15f;
        /// <summary>
        /// 晃動密度
        /// </summary>
        public float shakeDensity = 0.2f;

        public float delayTime = 0f;
    }
}
