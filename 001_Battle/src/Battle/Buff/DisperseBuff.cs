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
        /// isChangeAnimal is set on every tick while the base reports the buff as active.
        /// </summary>
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isChangeAnimal = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The data created here is TurnedSmallAnimalsBuffData.
        /// </summary>
        protected override BaseBuffData CreateBuffData()
        {
            return new TurnedSmallAnimalsBuffData();
        }
    }
}
