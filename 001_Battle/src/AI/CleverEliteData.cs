/*
 * Builds the attack-phase and hurt-reaction AIVo tables for one role type, and each call returns
 * new objects. AtkData uses the same approach step as CleverData, ToNear with backToMaxAtkDisRate
 * 0.2 and then AttackCur. It spreads weights 75, 5, 5 and 15 over that approach, Back, Sprint and
 * Stay. HurtUpData has the same three entries as BravenEliteData, except that ChangeAtkAction
 * carries weight 60, which brings the total to 100.
 */
using System.Collections.Generic;

namespace AI {
    public class CleverEliteData : BaseCommon {
        public override AIVo AtkData() {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            ToNearVo toNearVo;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            // 75 of the 100 total weight in this table; Back and Sprint share 10 and Stay takes
            // 15.
            actionVo.weight = 75;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ToNear;
            toNearVo = new ToNearVo();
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
            actionVo.weight = 5;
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
            // Stay spans 1 to 2 here, twice as long as the 0.5 to 1 in CleverData.
            changeVo.data = new RandomFloat(1f, 2f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
        public override AIVo HurtUpData() {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 20;
            // The Rush and AttackCounter entries carry a statusJudge string as well as a weight;
            // the ChangeAtkAction entry leaves it unset.
            actionVo.statusJudge = "Rush";
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Sprint;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 20;
            actionVo.statusJudge = "AttackCounter";
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Attack;
            changeVo.data = "AttackCounter";
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            // Weight 60 against 20 and 20 above, so ChangeAtkAction holds three fifths of the
            // hurt-reaction total.
            actionVo.weight = 60;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ChangeAtkAction;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
