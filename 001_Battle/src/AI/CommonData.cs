/*
 * Builds a fresh attack-phase AIVo with four weighted entries totalling 100: ToNear then AttackCur
 * at 65, Back at 13, Sprint at 7 and Stay at 15. Only AtkData is overridden, so hurt reactions and
 * step handling come from BaseCommon.
 */
using System.Collections.Generic;

namespace AI {
    public class CommonData : BaseCommon {
        public override AIVo AtkData() {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            ToNearVo toNearVo;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 65;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ToNear;
            toNearVo = new ToNearVo();
            // canSkill false is the only ToNearVo field set; sprintRate and backToMaxAtkDisRate
            // stay at their defaults.
            toNearVo.canSkill = false;
            changeVo.data = toNearVo;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 13;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Back;
            // Back draws from 0.5 to 1 and Stay from 1 to 2; TestData has the same weights but
            // uses 1 to 2 for Back and attaches no ToNearVo.
            changeVo.data = new RandomFloat(0.5f, 1f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 7;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            // Sprint has no data object, unlike Back and Stay.
            changeVo.type = AIChangeType.Sprint;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 15;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Stay;
            changeVo.data = new RandomFloat(1f, 2f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
