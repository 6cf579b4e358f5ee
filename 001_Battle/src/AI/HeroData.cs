/*
 * Builds a fresh attack-phase AIVo with one entry of weight 100, ToNear then AttackCur, and no
 * fallback entries.
 */
using System.Collections.Generic;

namespace AI {
    public class HeroData : BaseCommon {
        public override AIVo AtkData() {
			AIActionVo actionVo;
			AIChangeVo changeVo;
			AIVo data;
			ToNearVo toNearVo;
			data = new AIVo();
			data.data = new List<AIActionVo>();
			actionVo = new AIActionVo();
			actionVo.weight = 100;
			actionVo.list = new List<AIChangeVo>();
			changeVo = new AIChangeVo();
			changeVo.type = AIChangeType.ToNear;
			toNearVo = new ToNearVo();
			// sprintRate 1 is the highest value set in any table here; BravenEliteData and
			// VampireData use 0.1.
			toNearVo.sprintRate = 1f;
			changeVo.data = toNearVo;
			actionVo.list.Add(changeVo);
			changeVo = new AIChangeVo();
			changeVo.type = AIChangeType.AttackCur;
			actionVo.list.Add(changeVo);
			data.data.Add(actionVo);
			return data;
        }
    }
}
