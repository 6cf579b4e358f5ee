/*
 * Burning data that reads a percentage, a flat amount from "d" and a tick interval from "t"
 * (default 1) out of its JSON. Each processing step checks whether currentTime has moved at least
 * one interval past the last tick; if so, it damages the affected role through HpWithoutStatus,
 * using those values, the owner and usb.
 */
namespace Battle.Buff
{
    using LitJson;
    using M;

    public class BurningBuffData : BaseBuff.BaseBuffData
    {
        protected float lastTime;
        public float percentageValue;
        public float addValue;
        protected float interval = 1;

        public override void ResolveData(BaseBuff buff)
        {
            JsonData d = JsonMapper.ToObject(buffData);
            if (d.Keys.Contains(percentageKey))
            {
                percentageValue = float.Parse(d[percentageKey].ToString());
            }
            if (d.Keys.Contains("d"))
            {
                addValue = float.Parse(d["d"].ToString());
            }
            if (d.Keys.Contains("t"))
            {
                interval = float.Parse(d["t"].ToString());
            }
            lastTime = 0;
            useImmediately = false;
            buff.CreateEffect(this);
        }
        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            var r = base.ProcessData(baseBuff, deltaTime);
            // With interval 1 and lastTime 0, a step that reaches currentTime 1.02 ticks and sets
            // lastTime to 1.02, so the next tick needs currentTime 2.02; any overshoot carries
            // into later ticks.
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;
                baseBuff.buffController.roleBase.HpWithoutStatus(percentageValue, addValue, owner as RoleBase, true, usb);
            }
            return r;
        }
    }
}
