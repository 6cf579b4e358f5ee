/*
 * ResolveData reads a percentage, a flat value under "d" and an interval under "t" (default 1)
 * from the buff's JSON. It then resets the tick clock, turns off immediate use and triggers the
 * effect. ProcessData adds hp whenever currentTime has moved at least one interval past the last
 * tick. A key missing on a later resolve keeps that field's earlier value.
 */
using LitJson;
using System.Linq;
using UnityEngine;
namespace Battle.Buff
{
    public class HPAddBuffData : PropertyBuffData
    {
        protected float lastTime;
        protected float interval = 1f;
        public HPAddBuffData() : base() { }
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
                Property property = baseBuff.buffController.GetPro(baseBuff.buffController.roleBase.Data.property, baseBuff.buffController.roleBase.Data.career);
                // Only the percentage value counts here; addValue is parsed but not used. Example:
                // hp 1000 with percentage 0.05 adds 50 per tick.
                float add = (float)property.hp * percentageValue;
                baseBuff.buffController.roleBase.AddHp(add);

            }
            return result;
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
        }
    }
}
