/*
 * An enemy AI that picks actions by horizontal distance to its attack target, taken from
 * findAtkArm. OnChangeAction splits that distance into bands for approaching, rolling a skill,
 * making a basic attack and backing off. The rolled rand value ties together the chosen skill, the
 * coloured idle animation and the matching basic attack. Stay schedules OnRandomTimeEnd after
 * rtime seconds to rerun the AI, and OnUpdate reruns it in the cases it checks. Skill1 to Skill3
 * and Attack1 to Attack4 must exist in the skills dictionary, because they are read by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using M;

public class Hp_Car : RoleBase {//血车的代码

	public Hp_Car()
	{
	
	}
	
	private bool IsAttackCur = false; //当前状态
	private float maxDistance = 12f; //max距离
	private float minDistance = 8f;
	public int rand; //随机数判断选择怪物技能
	private float rtime = 6f;//停留时间
	private bool ChangeAtkAi = false; //攻击状态
	private bool IsMaxDistance; //满足max远距离最大

	public override GameObject pAarm
	{
		get{
			if(findAtkArm != null && findAtkArm.curArm != null)
			{
				return findAtkArm.curArm.getAtkPart(this);
			}
			return null;
		}
	}

	public override bool Idle
	{
		get
		{
			// Only the three coloured idle states count as idle; plain Idle does not.
			return curretStuts == "Idle_Red" || curretStuts == "Idle_green" || curretStuts == "Idle_Bule";
		}
	}

	#region 复写方法

	public override void InitData (FightRoleVo roleVo)
	{
		base.InitData (roleVo );		
		curAtk = _data.skills["Skill1"];
	}

	public override void StartSelet (bool isOnlyAppear = true)
	{
		base.StartSelet (isOnlyAppear);

		foreach(KeyValuePair<string, SkillData> kv in Data.skills)
		{
			// Reset(0) makes every skill ready as soon as the role starts.
			kv.Value.Reset(0);			
		}		
		
		if(!isOnlyAppear)
		{
			Stay();//
			HandleNextAi();
			OnChangeAction(curAiCvo);				
		}
	}

	public override void ResetAI()
	{
		// With no attack or idle AI, the handlers are unsubscribed. Otherwise the HpCar attack
		// type is forced and the handlers are assigned, which replaces any existing ones.
		if(AI == AIAtkType.None && AIIdle == AIIdleType.None)
		{
			aiManager.onChangeStatus -= OnChangeAction;
			aiManager.isAttacking    -= IsAttacking;							
		}else{
			aiManager.SetData(AIAtkType.HpCar,AIIdle);
			aiManager.onChangeStatus = OnChangeAction;
			aiManager.isAttacking = IsAttacking;		
		}
	}

	public override void ChangeAI ()
	{
		if(IsDie)
			return;
		
		if(isRepeatAi)
		{
			OnChangeAction(curAiCvo);
		}else if(aiManager != null)
		{
			aiManager.Change();		
		}
	}
	#endregion
	
	#region 私有方怪物方法
	/*
	 * 随机选择技能
	 */
	protected  override void OnChangeAction(AIChangeVo vo){
		
		//如果角色死亡，休息结束再次调用
		if(! valid) return;
		
		//如果死亡 眩晕，虚弱等情况不能更换AI
		if(IsDie || IsInDie || IsHurt || realIsFreeze || IsStealth || IsSprint){
			return;
		}
		
		if(! GetStateType(RoleStateType.Control) || isInStartAnimation){
			return ;
		}
		
		//被击晕时不能执行其它动作
		if(allStunTime > 0){
			return ;
		}
		
		//如果当前是跟随的角色 检查队长的状态
		if(leader != null && !leader.BefortAction()){
			return;			
		}	

		curAiCvo = vo;
		if(curAiCvo != null){
			isRepeatAi = false;
			disNeedBack = 0;
			CancelAIInvoke();
				
			if(pAarm == null){
				return;
			}
			
			// The bands are measured by x distance: at least 12 approaches, 8 to 12 stops and
			// tries a skill, 4.5 to 8 uses a basic attack, and closer than 4.5 backs off. A target
			// 10 units away takes the skill branch.
			if(FlagDistance(pAarm, maxDistance))
			{
				curAiCvo.type = AIChangeType.ToNear;
				aiM.CaseType(curAiCvo);
			}else if(FlagDistance(pAarm, minDistance))
			{
				StopRun();
				RandSkill();
				aiM.CaseType(curAiCvo);				
			}else if(FlagDistance(pAarm, 4.5f))
			{
				RandAttack();
				curAiCvo.type = AIChangeType.AttackCur;
				aiM.CaseType(curAiCvo);
			}else{
				curAiCvo.type = AIChangeType.Back;
				aiM.CaseType(curAiCvo);
			}
		}
	}
/*
 * Random skill
*/
	public void RandSkill()
	{
		if(IsAttackCur == false)
		{
			// Integer Range excludes the upper bound, so rand is 1, 2 or 3. A new roll happens
			// only when no skill is pending, and AttackEnd clears the pending flag.
			rand = UnityEngine.Random.Range(1,4);
			switch (rand)
			{
			  case 1:
				 curAtk = _data.skills["Skill1"];
				 break;	
			  case 2:
				 curAtk = _data.skills["Skill2"];
				 break;
			  case 3:
				 curAtk = _data.skills["Skill3"];
				 break;
			  }
			IsAttackCur = true;
		}

		if(GetCanSkill(curAtk.state))
		{
			if( !PublicCdManager.IsValid() || PublicCdManager.I.IsCanUseSkill(this) )
			{
				curAiCvo.type = AIChangeType.AttackCur;
				IsAttackCur = true;
				ChangeAtkAi = false;
				CancelInvoke ("OnRandomTimeEnd");
				
			}else
			{
				// When the skill or the shared cooldown is not ready, the car waits, and
				// ChangeAtkAi makes OnUpdate retry on the next frame.
				curAiCvo.type = AIChangeType.Stay;
				ChangeAtkAi = true;
				return;
			}
		}else
		{
			curAiCvo.type = AIChangeType.Stay;
			ChangeAtkAi = true;
			return;
		}
	}

	private void StopRun()
	{
		moveVelocity = Vector3.zero ;
		m_rigidbody2d.velocity = Vector3.zero;
		Stay();

	}

	public override void Stay()
	{
		switch(rand)
		{
		  case 1:
			 SetStutus("Idle_Red");
			 break;	
		  case 2:
			 SetStutus("Idle_green");
			 break;
		  case 3:
			 SetStutus("Idle_Bule");
			 break;			
		  // Any other value, including an initial 0, uses plain Idle.
		  default:
			 SetStutus("Idle");
			 break;
		}
		
		if( IsInvoking("OnRandomTimeEnd"))
		{
			CancelInvoke("OnRandomTimeEnd");
		}
		// Each call restarts the wait, so OnRandomTimeEnd fires rtime seconds (6 by default) after
		// the latest Stay.
		Invoke("OnRandomTimeEnd", rtime);
	}


	private void RandAttack()
	{
		
		// Uses the rand left by the last skill roll, so the basic attack matches that skill's
		// colour. A value outside 1 to 3 falls back to Attack1.
		switch(rand)
		{
		  case 1:
			 curAtk = _data.skills["Attack2"];
			 break;	
		  case 2:
			 curAtk = _data.skills["Attack3"];
			 break;
		  case 3:
			 curAtk = _data.skills["Attack4"];
			 break;			
		  default:
			 curAtk = _data.skills["Attack1"];
			 break;
		}
	}


	public bool FlagNear()
	{

		//位置满足去镜头内
		if(cameraManager.IsLimitInCamera2(m_transform) ||  ! Data.canLockInCamera || !Data.isForwardInSrart){
			//镜头内视口
			if(pAarm == null){
				return false;	
			}else if(IsInAtkDis(minDistance,pAarm.transform.position)){
				return true;
			}
		}
		return false;

	}

	protected override void OnRandomTimeEnd(){

		//等改变AI

		HandleNextAi();
		OnChangeAction(curAiCvo);
		CancelInvoke ("OnRandomTimeEnd");
	}

	public override void AttackEnd ()
	{
		if(curAiAction != null)
		{
			curAiCvo.type = AIChangeType.Stay;
		}
		curAtk = null;
		IsAttackCur = false;
		Stay();
	}
	public override void Forward()
	{
		speedx = Mathf.Abs(speedData) * (Face == "right" ? 1 : -1);
		
		SetStutus("Run");
	}

	public override void Back()
	{
		if(pAarm == null){			
			return;
		}
		if(m_transform.position.x >= cameraManager.rightXBorderCur){
			
			Stay();
			return;
		}else if(m_transform.position.x <= cameraManager.leftXBorderCur){
			
			Stay();
			return;
		}
		
		// Moves away from the target while facing opposite to the motion, so the car retreats
		// facing it. With the target to its right, speedx is negative and the face is set to
		// right.
		speedx = Mathf.Abs(speedData) * (pAarm.transform.position.x > m_transform.position.x ? -1 : 1);
		
		SetFace(speedx >0 ? "left" : "right");
		SetStutus("Back");
	}

	private bool FlagDistance(GameObject _pAarm  , float _minDistance)
	{
		// Checks the pAarm property rather than the parameter. Only x positions are compared, and
		// the result is true at or beyond the threshold.
		if(pAarm == null)
		{
			return false;
		}
		
		float distance  = Vector2.Distance(new Vector2(gameObject.transform.position.x , 0), new Vector2(_pAarm.transform.position.x , 0));
		if(distance >= _minDistance) 
		{
			return true;
		}else
		{
			return false;
		}
	}

	public void FlagMaxDistance(GameObject _pAarm)
	{
		if(pAarm == null)
		{
			return ;
		}
		
		float distance  = Vector2.Distance(new Vector2(gameObject.transform.position.x , 0), new Vector2(_pAarm.transform.position.x , 0));
		if(distance >= maxDistance) 
		{
			// A car idling in a coloured state beyond maxDistance reruns the AI at once instead of
			// waiting for the timer.
			if(curretStuts == "Idle_Red" || curretStuts == "Idle_green" || curretStuts == "Idle_Bule")
			{
				HandleNextAi();
				OnChangeAction(curAiCvo);
				
			}
		}
	}

	protected override void OnUpdate(){

		if(!ChangePlay.FightChangePlay.I.CanOnUpdate(this))
			return;

        if (_isAfterStartSelet){
			CheckInScene();
			CheckInCamera();
		}					

		//核心代码
		//被击之后无法运动
		if(IsHurt && !IsHitBack && !IsRepel && !IsSprint){			
			moveVelocity = Vector2.zero;
		}			
		
		
		//硬地恢复时间
		if(hitRecover <= 0 ){
			lastHitRecoverTime += Time.deltaTime;
			// A boss with no maximum first takes ValueBar's initial value, and takes 1500 only if
			// that is still 0. The gauge refills to the maximum after hitRecoverT seconds spent at
			// or below 0.
			if(_data.IsBoss && _data.hitRecoverMax == 0)
				_data.hitRecoverMax = ValueBar.valueMaxHitRecoverInit;

			if (_data.IsBoss && _data.hitRecoverMax == 0) {
				_data.hitRecoverMax = 1500f;
			}
			maxHitRecover = _data.hitRecoverMax;
			if(lastHitRecoverTime >= _data.hitRecoverT){
				lastHitRecoverTime = 0;
				hitRecover = maxHitRecover;
				_data.hitRecover = hitRecover;
				if(onChangeHp!=null){
					onChangeHp(_data);
				}
			}
		}
			
		//其他AI
		if(!IsDie  && !IsHurt){
			
			//左右运动
			if(IsMainRole && GetStateType(RoleStateType.Control)){
				Walking();
			}
			
			Walking2();		
			
			//检测选中怪物的位置
		    CheckNoOneInViewDis();
						
			//AI 怪物自己判断切换状态	攻击完毕
			if(curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back" || ChangeAtkAi || ! FlagDistance(pAarm,minDistance))
			{
				HandleNextAi();
				OnChangeAction(curAiCvo);
			}
			
			FlagMaxDistance(pAarm);		
			
			//运动	X轴
			if(cameraManager != null && _isAfterStartSelet && ! GameInfo.isFightEnd){
				cameraManager.UpdateOnRole(this);
			}
			if(_targetInCamera)
			{
				cameraManager.SetPosLimitInBorder(m_transform);
			}
			
			//左边界运动
			if(cameraManager.leftXScene > m_transform.position.x){
				if(m_transform.position.x<xLast){
					Vector3 tf = m_transform.position;
					tf.x = xLast;
					m_transform.position = tf;
				}
			}else if(cameraManager.rightXScene < m_transform.position.x){
				if(m_transform.position.x > xLast){
					Vector3 tf = m_transform.position;
					tf.x = xLast;
					m_transform.position = tf;
				}
			}
		}
		
		//离找最近的左边的农夫 宠物
		LimitAtkPos();
		if(checkRoleAnimation != null){
			checkRoleAnimation.CheckAnmationStuck();
		}
		xLast = m_transform.position.x;
	}

	#endregion

}
