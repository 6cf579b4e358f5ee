/*
 * Serializable timing settings for a block area: an active flag, a delay, and a start and end
 * time, with FormerlySerializedAs keeping data saved under the older field names.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityAnim = UnityEngine.Animation;
using LitJson;
using Battle.Enum;
using Battle.Commom;

namespace Battle
{
    [System.Serializable]
    public class BlockArea
    {
        public bool active = false;
        public float delayTime = 0;
        [FormerlySerializedAs("activeNormalTimeBegin")]
        public float activeTimeBegin = 0;
        [FormerlySerializedAs("activeNormalTimeEnd")]
        public float activeTimeEnd;
    }
}
