/*
 * Serializable settings for a freeze within a state: an active window, delay, duration, animator,
 * world and effect speeds, and display toggles. The casted flags are auto-properties, so Unity
 * does not serialize them and they start false.
 */
using UnityEngine;

using Battle;
using Battle.Enum;

namespace Battle.SMBehaviour.Common
{
    [System.Serializable]
    public class StateTestFixedMirrorInfo
    {
        public float activeTimeBegin;
        public float activeTimeEnd;

        public float delay;
        public float duration;

        public bool casted { get; set; }
        public bool castedEnd { get; set; }
        public bool castedBlackEffect { get; set; }

        public bool fixedOwnerEffect;
        public bool showBlackEffect;

        public GetTargetType hideType = GetTargetType.Friend;

        public float animatorSpeed = 1;
        public float fixedMirrorSpeed = 0.0001f;
        public float effectSpeed = 1;

        public bool showSkillEffect = true;
    }
}
