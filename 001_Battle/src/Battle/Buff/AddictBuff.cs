namespace Battle.Buff
{
    /// <summary>
    /// Addiction: the role is marked addicted while the buff lasts.
    /// </summary>
    public class AddictBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isAddict = true;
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
