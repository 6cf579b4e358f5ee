using System.Collections.Generic;

namespace Weak.Step
{
    /// <summary>
    /// Weak guide of the picture (puzzle) activity. Activity opens its picture tab while this
    /// guide is at step 3. No hint list of it is known, so it adds none and getData gives none.
    /// </summary>
    public class WeakTip_StepPicture : WeakTip_Step
    {
        public WeakTip_StepPicture()
        {
            viewname = "Activity";
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep.Count > 0 ? ListStep[0] : null;
        }
    }
}
