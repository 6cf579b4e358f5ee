/*
 * Builds a fresh attack-phase AIVo with two entries, ToNear then AttackCur at 85 and Stay at 15.
 * It also overrides CaseType to route each AIChangeVo to a BaseCommon handler. The routing folds
 * several change types onto shared handlers, and types it does not list have no branch.
 */
using System.Collections.Generic;

namespace AI {
    public class TowerRuneData : BaseCommon {
        public override AIVo AtkData() {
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
            // canSkill false is the only ToNearVo field set.
            toNearVo.canSkill = false;
            changeVo.data = toNearVo;
            actionVo.list.Add(changeVo);
            changeVo = new AIChangeVo();
            changeVo.type = AIChangeType.AttackCur;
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
        /// <summary>
        /// Dispatches on vo.type alone; vo and role go unchanged to the chosen handler.
        /// </summary>
        public override void CaseType(AIChangeVo vo, RoleBase role) {
            switch (vo.type) {
                case AIChangeType.Attack:
                    Attack(vo, role);
                    break;
                case AIChangeType.AttackCur:
                    AttackCur(vo, role);
                    break;
                // Back shares the Stay handler, so a Back step does the same as Stay for this role
                // type.
                case AIChangeType.Back:
                case AIChangeType.Stay:
                    Stay(vo, role);
                    break;
                case AIChangeType.ToNear:
                    ToNear(vo, role);
                    break;
                case AIChangeType.Wait:
                    Wait(vo, role);
                    break;
                case AIChangeType.Combo:
                    Combo(vo, role);
                    break;
                case AIChangeType.ChangeFace:
                    ChangeFace(vo, role);
                    break;
                // Sprint and Forward both go to Forward. Any type without a case, such as MoveUp
                // or ChangeAtkAction, leaves the switch with no call.
                case AIChangeType.Sprint:
                case AIChangeType.Forward:
                    Forward(vo, role);
                    break;
            }
        }
    }
}
