namespace Battle.Buff
{
    /// <summary>
    /// Base of the buffs that hold the role still (stun, freeze, petrify, sleep): while any entry
    /// is active the role cannot move and the controller reports it as frozen.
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
                buffController.isCannotMove = true;
                return true;
            }
            return false;
        }
    }
}
