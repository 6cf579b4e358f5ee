/*
 * Holds one tutorial sequence: the steps returned by MainToNpcTalk, with the first step removed.
 */
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step1 : Teach_Step
    {
        public Teach_Step1()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToNpcTalk());
            // Removes the first step from the returned list itself, not from a copy.
            ListStep[0].RemoveAt(0);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
