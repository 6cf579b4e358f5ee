namespace Battle.Buff
{
    /// <summary>
    /// Data of a freezing buff: it acts at once when added (ImmediatelyProcessData) and then only
    /// lasts its time.
    /// </summary>
    public class BaseFreezeBuffData : BaseBuff.BaseBuffData
    {
        public BaseFreezeBuffData()
            : base()
        {
        }

        public override void ResolveData(BaseBuff buff)
        {
            useImmediately = true;
            base.ResolveData(buff);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
        }
    }
}
