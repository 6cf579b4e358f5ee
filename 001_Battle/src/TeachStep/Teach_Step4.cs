/*
 * Wraps the single sequence returned by TeachStepManage.MainToNpcTalk(), built once in the
 * constructor, and returns that list for every mainAgain value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_Step4 : Teach_Step
    {
        public Teach_Step4()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToNpcTalk());
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
