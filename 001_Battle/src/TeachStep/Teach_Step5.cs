/*
 * Built the same way as Teach_Step4: one sequence from TeachStepManage.MainToNpcTalk(), created in
 * the constructor and returned whatever mainAgain is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_Step5 : Teach_Step
    {
        public Teach_Step5()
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
