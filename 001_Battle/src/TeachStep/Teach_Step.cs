/*
 * Base type for tutorial step sets. Subclasses fill ListStep in their constructors through addData
 * and pick a sequence in getData. On the base type, ListStep is null and getData returns null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 作用：引导步骤
    /// </summary>
    public class Teach_Step
    {
        /// <summary>
        /// 记录当前步骤
        /// </summary>
        public int currStep;
        //步骤数据
        protected List<List<SLGTutorialStep>> ListStep;

        public Teach_Step()
        {
        }

        protected virtual void addData()
        {
        }

        /// <summary>
        /// mainAgain is used by some subclasses to choose between sequences.
        /// </summary>
        public virtual List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return null;
        }
    }
}
