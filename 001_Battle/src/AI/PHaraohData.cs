/*
 * Builds a fresh attack-phase AIVo around one weight-10 entry whose step list holds Stay, drawing
 * 1 to 2, followed by AttackCur.
 */
using System.Collections.Generic;

namespace AI {
    public class PHaraohData : BaseCommon {
        public override AIVo AtkData() {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 10;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Stay;
            changeVo.data = new RandomFloat(1f, 2f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            // AttackCur goes into the same actionVo.list as Stay, so the two form one ordered
            // sequence.
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
