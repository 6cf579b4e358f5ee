/*
 * ResolveData reads a percentage, a flat value under "d" and an interval under "t" (default 1)
 * from the buff's JSON. It then resets its tick clock, turns off immediate use and asks the buff
 * for its effect. A tick occurs once currentTime is one interval past the last tick, and it passes
 * both values, the owner as RoleBase and usb to HpWithoutStatus.
 */
using LitJson;
namespace Battle.Buff
{
    public class PoisoningBuffData : BaseBuffData
    {
        protected float lastTime;
        public float percentageValue;
        public float addValue;
        protected float interval = 1f;
        public PoisoningBuffData() : base() { }
        public override void ResolveData(BaseBuff buff)
        {
            JsonData jd = JsonMapper.ToObject(buffData);

            if (jd.Keys.Contains(percentageKey))
            {
                percentageValue = float.Parse((jd[percentageKey]).ToString());
            }
            if (jd.Keys.Contains("d"))
            {
                addValue = float.Parse((jd["d"]).ToString());
            }
            if (jd.Keys.Contains("t"))
            {
                interval = float.Parse((jd["t"]).ToString());
            }
            lastTime = 0;
            //特效的问题,因为这个每一次感动是都会重新引起buffcontroller添加buff
            //所以为了减少特效的消失和重现这样造成不必要的消耗,所以这边
            //每次都会让其重新获取一次
            useImmediately = false;
            buff.CreateEffect(this);
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            var result = base.ProcessData(baseBuff, deltaTime);
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;
                // The tick is used up even for a realInvincible holder, so invincibility skips
                // that tick's HpWithoutStatus call rather than delaying it.
                if (!baseBuff.buffController.roleBase.realInvincible)
                    baseBuff.buffController.roleBase.HpWithoutStatus(percentageValue, addValue, owner as RoleBase, true, usb);
            }
            return result;
        }
    }
}
