/*
 * A one-step tutorial sequence: the constructor fills ListStep with a single list built by
 * TeachStepManage.FinshMission. getData returns that list whatever mainAgain is.
 */
using System.Collections.Generic;

namespace TeachStep
{
    /// <summary>
    /// Claims the reward of the finished mission (TeachStepManage.FinshMission).
    /// </summary>
    public class Teach_StepGetMission : Teach_Step
    {
        public Teach_StepGetMission()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }

        protected override void addData()
        {
            ListStep.Add(new List<SLGTutorialStep> { TeachStepManage.FinshMission() });
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
