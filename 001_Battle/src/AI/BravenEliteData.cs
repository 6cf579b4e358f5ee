/*
 * Builds two AI tables for one role type as fresh AIVo objects. Each table is a list of weighted
 * AIActionVo entries, and each entry's step list holds AIChangeVo items tagged with an
 * AIChangeType and optional data. AtkData yields four entries weighted 70, 10, 5 and 15, totalling
 * 100. HurtUpData yields three, the first two gated by a statusJudge string. Every call allocates
 * new objects, so a caller may edit one result without affecting the next.
 */
using System.Collections.Generic;

namespace AI {
    public class BravenEliteData : BaseCommon {
        /// <summary>
        /// The first entry chains ToNear and then AttackCur in one step list; ToNear carries a
        /// ToNearVo with sprintRate 0.1 and its other fields left at their defaults.
        /// </summary>
        public override AIVo AtkData() {
            var actionVo = new AIActionVo();
            actionVo.weight = 70;
            actionVo.list = new List<AIChangeVo>();
            var changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ToNear;
            var toNearVo = new ToNearVo();
            toNearVo.sprintRate = 0.1f;
            changeVo.data = toNearVo;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            var data = new AIVo();
            data.data = new List<AIActionVo>();
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 10;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Sprint;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 5;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Back;
            // Back and Stay take a bare RandomFloat range as data instead of a ToNearVo: 0.5 to 1
            // for Back, 1 to 2 for Stay.
            changeVo.data = new RandomFloat(0.5f, 1f);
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
        public override AIVo HurtUpData() {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 20;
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
            // For Attack the data is a plain string naming the attack, the same text as this
            // entry's statusJudge.
            changeVo.data = "AttackCounter";
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            // Weight 0 here, unlike the 60 CleverEliteData gives ChangeAtkAction, so these
            // hurt-reaction weights total only 40.
            actionVo.weight = 0;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ChangeAtkAction;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            return data;
        }
    }
}
