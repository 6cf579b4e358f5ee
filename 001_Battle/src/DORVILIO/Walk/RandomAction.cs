using Game.Utils.Extends;
using System;
using UnityEngine;

namespace DORVILIO.Walk
{
    [Serializable]
    public class ActionData
    {
        /// <summary>
        /// Declared for per-action delays, clip names and callbacks.
        /// </summary>
        Vector2 actionTimeDelayRange;
        string actionClipName;
        Action actionUpdate;
    }

    /// <summary>
    /// 随机播放动作
    /// </summary>
    public class RunAction : MonoBehaviour
    {
        ActionData[] actions;
        /// <summary>
        /// Shared by every RunAction instance because it is static.
        /// </summary>
        static Action dra;
        // Use this for initialization
        void Start()
        {
            this.LoopFrame(() => {

            });
        }

        // Update is called once per frame
        void Update()
        {

        }

        void animation(string name)
        {
            
        }
    }
}
