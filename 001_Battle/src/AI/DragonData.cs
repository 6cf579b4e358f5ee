/*
 * Builds a fresh attack-phase AIVo with seven weighted entries: ToNear then AttackCur, plus
 * single-step Back, Sprint, Stay, MoveDown, MoveUp and Squat. Unlike most tables here, the weights
 * sum to 145 (65, 13, 7 and four entries of 15), so they cannot be read as percentages.
 */
using System.Collections.Generic;

namespace AI {
    public class DragonData : BaseCommon {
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
			// ToNear carries a ToNearVo with canSkill false, the same setting CommonData uses.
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
			// Back takes 1 to 2 here, longer than the 0.5 to 1 in CommonData, while the first four
			// weights match that table.
			changeVo.data = new RandomFloat(1f, 2f);
			actionVo.list.Add(changeVo);
			data.data.Add(actionVo);

			actionVo = new AIActionVo();
			actionVo.weight = 7;
			actionVo.list = new List<AIChangeVo>();

			changeVo = new AIChangeVo();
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

			actionVo = new AIActionVo();
			actionVo.weight = 15;
			actionVo.list = new List<AIChangeVo>();

			changeVo = new AIChangeVo();
			// MoveDown, MoveUp and Squat each take a RandomFloat of 1 to 3, the widest range in
			// this table, and appear in no other table here.
			changeVo.type = AIChangeType.MoveDown;
			changeVo.data = new RandomFloat(1f, 3f);
			actionVo.list.Add(changeVo);
			data.data.Add(actionVo);

			actionVo = new AIActionVo();
			actionVo.weight = 15;
			actionVo.list = new List<AIChangeVo>();

			changeVo = new AIChangeVo();
			changeVo.type = AIChangeType.MoveUp;
			changeVo.data = new RandomFloat(1f, 3f);
			actionVo.list.Add(changeVo);
			data.data.Add(actionVo);

			actionVo = new AIActionVo();
			actionVo.weight = 15;
			actionVo.list = new List<AIChangeVo>();

			changeVo = new AIChangeVo();
			changeVo.type = AIChangeType.Squat;
			changeVo.data = new RandomFloat(1f, 3f);
			actionVo.list.Add(changeVo);
			data.data.Add(actionVo);
			return data;
		}
    }
}
