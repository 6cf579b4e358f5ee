using UnityEngine;
using M.Effect;

namespace Battle.Buff
{
    public class DisperseBuff : BaseBuff
    {
        public DisperseBuff()
            : base()
        {
        }
        /// <summary>
        /// The data created here is DisperseBuffData, which removes the holder's debuffs.
        /// </summary>
        protected override BaseBuffData CreateBuffData()
        {
            return new DisperseBuffData();
        }
    }
}
