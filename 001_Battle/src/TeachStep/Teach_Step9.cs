using System.Collections.Generic;

namespace TeachStep
{
    /// <summary>
    /// After the reward: goes on with the mission at the NPC (TeachStepManage.MainCompToNpcTalk).
    /// </summary>
    public class Teach_Step9 : Teach_Step
    {
        public Teach_Step9()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }

        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainCompToNpcTalk());
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
