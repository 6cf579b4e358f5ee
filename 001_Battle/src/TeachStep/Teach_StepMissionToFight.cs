using System.Collections.Generic;

namespace TeachStep
{
    /// <summary>
    /// Takes the mission: from the main city to the NPC to accept it (TeachStepManage.MainToNpcTalk);
    /// once accepted (mainAgain not 0) on to the fight (TeachStepManage.MainToFight).
    /// </summary>
    public class Teach_StepMissionToFight : Teach_Step
    {
        public Teach_StepMissionToFight()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }

        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToNpcTalk());
            ListStep.Add(TeachStepManage.MainToFight());
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return mainAgain == 0 ? ListStep[0] : ListStep[1];
        }
    }
}
