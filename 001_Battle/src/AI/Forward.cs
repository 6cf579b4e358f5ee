/*
 * Builds a fresh attack-phase AIVo holding a single entry of weight 65 whose step list is ToNear
 * then AttackCur, with no alternative entries.
 */
using System.Collections.Generic;

namespace AI {
    public class Forward : BaseCommon {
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
            // ToNear gets no ToNearVo, so its data field keeps whatever AIChangeVo initialises it
            // to.
            changeVo.type = AIChangeType.ToNear;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
