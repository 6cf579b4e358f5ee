namespace Battle.Buff
{
    /// <summary>
    /// Base of the buffs that hold the role still (stun, freeze, petrify, sleep): while any entry
    /// is active the controller reports the role as frozen (isFreeze is rebuilt every step).
    /// </summary>
    public abstract class BaseFreezeBuff : BaseBuff
    {
        public BaseFreezeBuff()
            : base()
        {
        }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isFreeze = true;
                return true;
            }
            return false;
        }
    }
}
