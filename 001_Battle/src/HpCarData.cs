/*
 * Gives Hp_Car roles an attack table and custom step handlers. AtkData builds ToNear then
 * AttackCur at 65, Back at 20 and Stay at 15. The AttackCur override chooses a normal attack or a
 * skill from role.curAtk.state. The ToNear override sends the next AI step straight to CaseType
 * when FlagNear returns true.
 */
using AI;

public class HpCarData : BaseCommon {
	public override AIVo AtkData () {
		AIVo data = new AIVo ();
		data.data = new System.Collections.Generic.List<AIActionVo> ();

		AIActionVo actionVo = new AIActionVo ();
		actionVo.weight = 65;
		actionVo.list = new System.Collections.Generic.List<AIChangeVo> ();

		AIChangeVo changeVo = new AIChangeVo ();
		changeVo.type = AIChangeType.ToNear;
		ToNearVo toNearVo = new ToNearVo ();
		toNearVo.canSkill = false;
		changeVo.data = toNearVo;
		actionVo.list.Add (changeVo);

		changeVo = new AIChangeVo ();
		changeVo.type = AIChangeType.AttackCur;
		actionVo.list.Add (changeVo);

		data.data.Add (actionVo);

		actionVo = new AIActionVo ();
		actionVo.weight = 20;
		actionVo.list = new System.Collections.Generic.List<AIChangeVo> ();

		changeVo = new AIChangeVo ();
		changeVo.type = AIChangeType.Back;
		changeVo.data = new RandomFloat (0.5f, 1f);
		actionVo.list.Add (changeVo);

		data.data.Add (actionVo);

		actionVo = new AIActionVo ();
		actionVo.weight = 15;
		actionVo.list = new System.Collections.Generic.List<AIChangeVo> ();

		changeVo = new AIChangeVo ();
		changeVo.type = AIChangeType.Stay;
		changeVo.data = new RandomFloat (1f, 2f);
		actionVo.list.Add (changeVo);
		data.data.Add (actionVo);

		return data;
	}

	/// <summary>
	/// With no current attack state there is nothing to run, so ChangeAI is called and the method
	/// returns early.
	/// </summary>
	protected override void AttackCur (AIChangeVo vo, RoleBase role) {
		string type = string.Empty;
		if (role.curAtk == null || string.IsNullOrEmpty (role.curAtk.state)) {
			role.ChangeAI ();
			return;
		}
		type = role.curAtk.state;
		role.FaceArm ();
		if (GameInfo.IsAttack (type)) {
			// An Hp_Car passes its own rand value into the normal attack; other roles use the
			// overload with no argument.
			if (role is Hp_Car) {
				role.ControllerNormalAttack (((Hp_Car)role).rand);
			} else {
				role.ControllerNormalAttack ();
			}
		} else if (GameInfo.IsSkill (type) || type.Equals ("Aoyi")) {
			if (role.GetCanSkill (type)) {
				//check public cd
				if (M.BaseISingleton<PublicCdManager>.IsValid ()) {
					if (M.BaseISingleton<PublicCdManager>.I.IsCanUseSkill (role)) {
						role.ClickButtonSkill (type);
					} else {
						role.ChangeAI ();
					}
				} else {
					role.ClickButtonSkill (type);
				}
			} else {
				role.ChangeAI ();
			}
		} else {
			role.ChangeAI ();
		}
	}

	protected override void ToNear (AIChangeVo vo, RoleBase role) {
		ToNearVo toNearVo = vo.data as ToNearVo;
		if (toNearVo == null) {
			toNearVo = new ToNearVo ();
		}
		//check is have arm
		if (role.pAarm == null) {
			return;
		}

		// Pending ChangeAI invokes are cancelled, so a scheduled change does not cut in while this
		// step is handled.
		role.CancelInvoke ("ChangeAI");
		Hp_Car car = role as Hp_Car;
		// When FlagNear is true the car calls RandSkill and hands curAiCvo back to aiM.CaseType at
		// once; otherwise it keeps approaching through role.ToNear.
		if (car.FlagNear ()) {
			car.RandSkill ();
			car.aiM.CaseType (car.curAiCvo);
		} else {
			role.ToNear ();
		}
	}
}
