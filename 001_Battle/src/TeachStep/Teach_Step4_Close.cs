/*
 * Holds two sequences. For mainAgain 0 it uses the list from TeachStepManage.MainToNpcTalk()
 * itself. Otherwise it uses a new list that puts a close-button entry at (278.6, 520) before those
 * same entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_Step4_Close : Teach_Step
    {
        public Teach_Step4_Close()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> _4 = TeachStepManage.MainToNpcTalk();
            ListStep.Add(_4);

            List<SLGTutorialStep> step1 = new List<SLGTutorialStep>();

            SLGTutorialStep item = new SLGTutorialStep();
            item.name = "关闭按钮";
            item.setFollow(new Vector3(278.6f, 520, 0));
            item.maskSize = new Vector2(74, 74);
            item.touchSize = new Vector2(74, 74);
            item.mask = false;
            item.end = false;
            step1.Add(item);
            
            // If MainToNpcTalk() yields n entries, step1 ends up with n + 1. Because _4 is the
            // very list stored in ListStep[0], changing _4 would alter the first sequence but not
            // step1.
            step1.AddRange(_4);
            ListStep.Add(step1);
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            if(mainAgain == 0)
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
