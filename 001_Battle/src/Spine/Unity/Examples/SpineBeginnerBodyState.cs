/*
 * Three body states with fixed values: idle, running and jumping.
 */
using UnityEngine;

namespace Spine.Unity.Examples
{
    public enum SpineBeginnerBodyState
    {
        Idle = 0,
        Running = 1,
        Jumping = 2
    }
}
