/*
 * Builds the attack-phase and hurt-reaction AIVo tables for one role type, and each call returns
 * new objects. AtkData weights ToNear then AttackCur at 80, a timed Forward at 10, Back at 10 and
 * Stay at 0, totalling 100. HurtUpData has a counter Attack gated by a statusJudge at 20 and
 * ChangeAtkAction at 0. It has no Rush Sprint entry, unlike the elite tables.
 */
using System.Collections.Generic;

namespace AI
{
    public class VampireData : BaseCommon
    {
        public override AIVo AtkData()
        {
            AIActionVo actionVo;
            AIChangeVo changeVo;
            AIVo data;
            ToNearVo toNearVo;
            ForwardVo forwardVo;
            data = new AIVo();
            data.data = new List<AIActionVo>();
            actionVo = new AIActionVo();
            actionVo.weight = 80;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.ToNear;
            toNearVo = new ToNearVo();
            // sprintRate 0.1 matches BravenEliteData; the other ToNearVo fields stay at their
            // defaults.
            toNearVo.sprintRate = 0.1f;
            changeVo.data = toNearVo;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 10;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Forward;
            // Forward takes a ForwardVo whose time field is a RandomFloat of 1 to 2, not the bare
            // RandomFloat that Back and Stay use.
            forwardVo = new ForwardVo();
            forwardVo.time = new RandomFloat(1f, 2f);
            changeVo.data = forwardVo;
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            actionVo.weight = 10;
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Back;
            changeVo.data = new RandomFloat(1f, 2f);
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            // Stay has weight 0, so Forward and Back split the 20 not given to the approach entry.
            actionVo.weight = 0;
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
            actionVo.statusJudge = "AttackCounter";
            actionVo.list = new List<AIChangeVo>();
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.Attack;
            // The attack name string is the same text as this entry's statusJudge.
            changeVo.data = "AttackCounter";
            actionVo.list.Add(changeVo);
            data.data.Add(actionVo);
            actionVo = new AIActionVo();
            // Weight 0, so the only nonzero hurt-reaction weight is the 20 on the counter attack.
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
