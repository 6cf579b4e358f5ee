namespace Battle.Buff
{
    /// <summary>
    /// Bound: the role cannot move while the buff lasts.
    /// </summary>
    public class BoundBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isCannotMove = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new BaseBuffData();
        }
    }
}
