namespace Battle.Buff
{
    /// <summary>
    /// The last argument of BuffController.AddBuff: the hit that brought the buff (type 36 is given it)
    /// and the tactics of the skill's owner. The buffs take it as their obj argument.
    /// </summary>
    public class ParamForAddBuff
    {
        public HurtVo hurt;
        public Roletactics rt;
    }
}
