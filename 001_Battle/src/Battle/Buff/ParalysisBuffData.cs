/*
 * ResolveData reads a percentage, a flat value under "d" and an interval under "t" (default 1)
 * from the buff's JSON, but only the interval drives behaviour here. It then resets its tick
 * clock, turns off immediate use and asks the buff for its effect. On each tick, the role calls
 * BuffBreakeSkillAndAttack and enters "Hit1" through SetStutus.
 */
using LitJson;
namespace Battle.Buff
{
    public class ParalysisBuffData : BaseBuffData
    {
        protected float lastTime;
        public float percentageValue;
        public float addValue;
        protected float interval = 1f;
        public ParalysisBuffData() : base() { }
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
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
                baseBuff.buffController.roleBase.SetStutus("Hit1", 0);
                // Each tick adds 0.2 to whatever stunTime2 already holds instead of setting it.
                baseBuff.buffController.roleBase.stunTime2 += 0.2f;
            }
            return result;
        }
    }
}
