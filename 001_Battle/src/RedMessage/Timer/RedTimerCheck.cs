/*
 * Base class for the named checks the timer manager runs. By default it never reports firing,
 * since IsTimeOnce and IsTimerEnter return false, and its result is null, so subclasses override
 * what they need.
 */
using System.Collections.Generic;

namespace RedMessage.Timer
{
    public class RedTimerCheck
    {
        public string name = "";

        public List<Node_Red> listNodes = new List<Node_Red>();

        public virtual void SetData(object obj)
        { 
            
        }

        public void AddNode(Node_Red nr)
        {
            listNodes.Add(nr);
        }

        public virtual object CheckTimeResult()
        {
            return null;
       
        }

        public virtual bool IsTimeOnce()
        {
            return false;
        }

        public virtual bool IsTimerEnter()
        {
            return false;
        }
    }
}
