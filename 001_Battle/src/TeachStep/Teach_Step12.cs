/*
 * Holds two tutorial sequences built from MainToFight: the full sequence, and the same steps
 * without the first one. getData returns the full sequence for mainAgain 0 and the shortened one
 * for any other value.
 */
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step12 : Teach_Step
    {
        public Teach_Step12()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> tempList = new List<SLGTutorialStep>();
            tempList.AddRange(TeachStepManage.MainToFight());
            List<SLGTutorialStep> tempList1 = new List<SLGTutorialStep>();
            // MainToFight must return at least one step, since GetRange(1, -1) throws on an empty
            // list. Both lists share the same step objects.
            tempList1.AddRange(tempList.GetRange(1, tempList.Count - 1));
            ListStep.Add(tempList);
            ListStep.Add(tempList1);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            if (mainAgain == 0)
            {
                return ListStep[0];
            }
            else
            {
                return ListStep[1];
            }
        }
    }
}
