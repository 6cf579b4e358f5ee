/*
 * Builds a fresh attack-phase AIVo for one role type with three weighted entries totalling 100:
 * ToNear followed by AttackCur at 85, Back at 5 and Stay at 10. Only AtkData is overridden, so
 * every other behaviour is inherited from BaseCommon.
 */
using System.Collections.Generic;

namespace AI
{
    public class CleverData : BaseCommon
    {
        public override AIVo AtkData()
        {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            ToNearVo toNearVo;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 85;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ToNear;
            toNearVo = new ToNearVo();
            // ToNear sets backToMaxAtkDisRate to 0.2 rather than sprintRate or canSkill; the other
            // ToNearVo fields keep their defaults.
            toNearVo.backToMaxAtkDisRate = 0.2f;
            changeVo.data = toNearVo;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 5;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Back;
            changeVo.data = new RandomFloat(0.5f, 1f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 10;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Stay;
            // Stay uses the same 0.5 to 1 range as Back, half the 1 to 2 span every other table
            // here gives Stay.
            changeVo.data = new RandomFloat(0.5f, 1f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
