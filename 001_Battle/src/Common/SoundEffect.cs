/*
 * Serializable settings for a sound effect: sound names, 3D flag, casting and end times.
 */
using UnityEngine;

namespace Common
{
    [System.Serializable]
    public class SoundEffect
    {
        public bool useDynamicKey = false;
        /// <summary>
        /// Data saved under castingFrame still loads into this field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("castingFrame")]
        public float castingTime = 0.01f;
        [UnityEngine.Serialization.FormerlySerializedAs("endNormalTime")]
        public float endTime = -0.01f;
        public bool isSound3D = true;

        public string[] soundNames = new string[] { };

        public bool casted { get; set; }
    }
}
