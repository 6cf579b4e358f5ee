/*
 * A repeating timer that must be pumped by calling Update once per frame. It invokes the action
 * each time the accumulated frame time reaches the interval; an interval of 0 fires on every call.
 */
using System;
using UnityEngine;

namespace U3D.Tools
{
    class UpdateTimer
    {
        private float curTime = 0;
        private float time = 0;
        private Action _action;

        public UpdateTimer(float second, Action action)
        {
            Init(second, action);
        }

        public void Init(float second, Action action)
        {
            time = second;
            _action = action;
        }

        public void SetTime(float second)
        {
            curTime = 0;
            time = second;
        }
      
        public void Update()
        {
            curTime += Time.deltaTime;
            if (curTime >= time)
            {
                // Resetting to 0 drops any overshoot. With a 1 s interval and 0.3 s frames it
                // fires at 1.2 s, and the extra 0.2 s is lost.
                curTime = 0;
                if(_action != null)
                {
                    _action();
                }
            }
        }
    }
}
