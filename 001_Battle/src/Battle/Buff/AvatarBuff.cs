namespace Battle.Buff
{
    /// <summary>
    /// Avatar buff: no modifier of its own; it shows its effect for its time.
    /// </summary>
    public class AvatarBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new BaseBuffData();
        }
    }
}
