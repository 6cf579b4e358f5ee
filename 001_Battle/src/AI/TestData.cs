/*
 * Builds a fresh attack-phase AIVo with four entries weighted 65, 13, 7 and 15, totalling 100:
 * ToNear then AttackCur, Back, Sprint and Stay. The weights match CommonData, but here ToNear
 * carries no ToNearVo and Back uses a longer range.
 */
using System.Collections.Generic;

namespace AI {
    public class TestData : BaseCommon {
        public override AIVo AtkData() {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 65;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            // No data object is attached to ToNear, so unlike CommonData no canSkill setting is
            // passed.
            changeVo.type = AIChangeType.ToNear;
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
            // Back and Stay both draw from 1 to 2.
            changeVo.data = new RandomFloat(1f, 2f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 7;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            // Sprint carries no data, as in every table here that has a Sprint entry.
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
