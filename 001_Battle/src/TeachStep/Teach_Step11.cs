/*
 * Holds one tutorial sequence: the steps from MainToNpcTalk, copied into a new list. The list is
 * separate, but the step objects are shared.
 */
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step11 : Teach_Step
    {
        public Teach_Step11()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> tempList = new List<SLGTutorialStep>();
            tempList.AddRange(TeachStepManage.MainToNpcTalk());
            ListStep.Add(tempList);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
