/*
 * Base for guide step sequences. The constructor resets currStep, creates ListStep, and only then
 * calls the virtual addData, so subclasses can append their step lists. getData defaults to null
 * and isCanStep to true.
 */
using System.Collections.Generic;
using M;
using UnityEngine;  


namespace Weak.Step
{
    public class WeakTip_Step
    {
        public int currStep; 

        protected List<List<WeakTip_Vo>> ListStep; 


        public int jumpOpenFunc=-1; 


        public string viewname=string.Empty; 


        protected string lastName = "_Click";


        public bool awakeSceneShow = true; 

        public WeakTip_Step()
        {
            currStep = 0; 

            ListStep = new List<List<WeakTip_Vo>>();

            addData();
        }

        protected virtual void addData()
        {
        }


        public virtual List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return null;
        }

        public virtual bool isCanStep(Base_openFunc _data=null)
        {
            return true;
        }
    }
}
