/*
 * Builds a fresh attack-phase AIVo whose single entry, weight 100, holds a Wait step followed by
 * AttackCur, instead of the ToNear approach most tables use.
 */
using System.Collections.Generic;

namespace AI
{
    public class HeroHandData : BaseCommon
    {
        public override AIVo AtkData()
        {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            WaitVo waitVo;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 100;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Wait;
            waitVo = new WaitVo();
            // canSkill false is the only WaitVo field set; the rest keep their defaults.
            waitVo.canSkill = false;
            changeVo.data = waitVo;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
