using System.Collections.Generic;

namespace TeachStep
{
    /// <summary>
    /// Back in the main city after losing the tutorial fight: leads to the fight again from the
    /// middle button (TeachStepManage.MainToFight).
    /// </summary>
    public class Teach_StepFigntLostOut : Teach_Step
    {
        public Teach_StepFigntLostOut()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }

        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToFight());
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
