/*
 * Holds the sequence from TeachStepManage.MainToFight() for mainAgain 0, and for any other value a
 * copy of it without its first entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_Step2 : Teach_Step
    {
        public Teach_Step2()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToFight());

            List<SLGTutorialStep> step2 = new List<SLGTutorialStep>();
            step2.AddRange(ListStep[0]);
            // AddRange copies into a new list, so removing an entry here leaves ListStep[0]
            // unchanged. An empty source list would make RemoveAt(0) throw.
            step2.RemoveAt(0);
            ListStep.Add(step2);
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
