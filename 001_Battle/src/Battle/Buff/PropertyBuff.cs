/*
 * Generic property buff whose per-tick step passes on the base result, and whose new entries are
 * created as ATKBuffData.
 */
namespace Battle.Buff
{
    public class PropertyBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {

            if (base.ProcessBuff(deltaTime))
            {
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new ATKBuffData();
        }
    }
}
