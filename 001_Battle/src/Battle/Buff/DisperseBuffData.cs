/*
 * The immediate step walks every buff in the holder's controller and removes each data entry with
 * state 1, calling RemoveBuffData before dropping it. Nothing is removed unless this data's own
 * duration lies strictly between 0 and 99999.
 */
namespace Battle.Buff
{
    public class DisperseBuffData : BaseBuffData
    {
        public DisperseBuffData() : base() { }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            for (int i = 0; i < baseBuff.buffController.buffs.Count; i++)
            {
                for (int j = 0; j < baseBuff.buffController.buffs[i].buffs.Count; j++)
                {
                    if (baseBuff.buffController.buffs[i].buffs[j].state == 1 && duration > 0 && duration < 99999)
                    {
                        baseBuff.buffController.buffs[i].buffs[j].RemoveBuffData(baseBuff.buffController.buffs[i]);
                        baseBuff.buffController.buffs[i].buffs.RemoveAt(j);
                        // After RemoveAt, j steps back, so the entry that moved into slot j is not
                        // skipped.
                        j--;
                    }
                }
            }
        }
    }
}
