/*
 * Property buff whose factory returns MoveSpdBuffData, which adds to the controller's MoveSpd.
 */
using M.Effect;
namespace Battle.Buff
{    
    /// <summary>
    /// 移动速度对buff进行管理
    /// </summary>
    public class MoveSpdBuff : PropertyBuff
    {
        public MoveSpdBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new MoveSpdBuffData();
        }
    }
}
