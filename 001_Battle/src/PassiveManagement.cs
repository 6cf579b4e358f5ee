/*
 * Builds a role's passive skills and applies them during combat. The constructor reads the role's
 * skillsPassive list. Entries whose state names an old passive type fill the Vampire, Rage or
 * KnockDown slots from the supplied list, or attach a MagicTime component. All other entries parse
 * a JSON property string into one shared PassiveVo, which is stored on the role's data. Combat
 * code then calls the P_ methods: P_Hurt adjusts damage from attacker and defender passives and
 * triggers vampire healing and rage. P_onSkill and P_HitAtkType add buffs when skills are used.
 * P_BuffHandle and P_Buff push buffs into a buff controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using LitJson;
using UnityEngine;

public class PassiveManagement
{
	public PassiveVo Vampire ;
	public PassiveVo Rage;
    public PassiveVo MagicTime;
    public PassiveVo KnockDown;
    public PassiveVo PVo;//全局被动
	RoleBase lostRole;

	/// <summary>
	/// Fraction of max HP between consecutive rage thresholds.
	/// </summary>
	float rage = 0.4f;// 低于%
	float magicTimeCd = 30;// 魔法30秒
	float rageTimeCd = 10;// 暴怒10秒
	float knockTime = 45;// 击倒
	public PassiveManagement(RoleBase _rb, List<PassiveVo> _list)
	{

        if (_rb.Data.skillsPassive == null)
			return;
		if (_rb.Data.skillsPassive.Count <= 0)
			return;
        
        for (var a = 0; a < _rb.Data.skillsPassive.Count; a++)
		{
            //旧版三个被动 类型
            if (!string.IsNullOrEmpty(_rb.Data.skillsPassive[a].BSkill.state) && !_rb.Data.skillsPassive[a].BSkill.state.Contains("Skill"))
            {
                switch ((PassiveType)Enum.Parse(typeof(PassiveType), _rb.Data.skillsPassive[a].BSkill.state))
				{
					case PassiveType.Vampire:
						Vampire = _list[0];
						// The first buff entry of the passive holds the drain ratio.
						Vampire.hurtNum = _rb.Data.skillsPassive[a].UserSkillBuffs[0].Values["d%"];
						break;
					case PassiveType.Rage:
						int current = 0;
						_list[1].RageHpVo = new List<RageData>();


                        // Thresholds step down from max HP in rage-sized steps while staying above
                        // zero. For maxHp 1000 and rage 0.4, the step is 400, giving thresholds at
                        // 600 and 200; 1000 > 1200 then ends the loop.
                        while (_rb.Data.maxHp > (_rb.Data.maxHp * rage) * (current + 1)) {
                                current++;
                                RageData rd = new RageData();
                                rd.currentHp = _rb.Data.maxHp - (_rb.Data.maxHp * rage) * current;
                                rd.Isimplement = false;
                                _list[1].RageHpVo.Add(rd);
                            }

						Rage = _list[1];
						Rage.hurtNum = _rb.Data.skillsPassive[a].PercentProperty.attack;
						// The effect prefab goes on the role's own PassiveList entry, not on
						// _list.
						_rb.PassiveList[1].AtkEff = LoadManager.GetBundleAsset<GameObject>("fight/eff","Leon_beidong_buff");
						break;
					case PassiveType.MagicTime:
						// Like the KnockDown case below, this reads UserSkillBuffs at index 0.
						_list[0].lv = _rb.Data.skillsPassive[a].UserSkillBuffs[0].lv;

						// The PassiveMagic component runs its own cooldown timer from here on.
						_rb.gameObject.AddComponent<PassiveMagic>().InitPassive(_rb,_list[0]);
                        _rb.PassiveList[0].AtkEff = LoadManager.GetBundleAsset<GameObject>("fight/eff","fx_Elsa_Skill4");
                        break;
					case PassiveType.KnockDown:
						_list[1].lv = _rb.Data.skillsPassive[a].UserSkillBuffs[0].lv;
						_rb.gameObject.AddComponent<PassvieKnockDown>().InitPassive(_rb, _list[1]);
                        _rb.PassiveList[1].AtkEff = LoadManager.GetBundleAsset<GameObject>("fight/eff","fx_Elsa_beidong_buff");
                        _rb.PassiveList[1].ToAtkEff = LoadManager.GetBundleAsset<GameObject>("fight/eff","fx_Elsa_beidong");
                    
						KnockDown = _list[1];
						break;
				}
			}
			else
			{//新被动

                string PassiveString = _rb.Data.skillsPassive[a].BSkill.property;
				// A passive without a property string is skipped; passives after it are still read.
				if (PassiveString == string.Empty || PassiveString == "{}" || PassiveString == null)
					continue;
  
                JsonData jsonData = JsonMapper.ToObject(PassiveString);
				if (jsonData == null)
					continue;
				// Every new-style entry writes into the same PVo. Later entries overwrite lv, Uss
				// and each single-valued part such as pAtkHurt, pSeff or pBuff, while pAtktype
				// entries accumulate.
				if (PVo == null)
					PVo = new PassiveVo(string.Empty, PassiveType.Passive);
				
                PVo.lv = _rb.Data.skillsPassive[a].lv;
                
                PVo.Uss = _rb.Data.skillsPassive[a].Uss;

				//攻击施放技能 增加被动技能BUFF
				if (((IDictionary)jsonData).Contains("atktype"))
				{
					var atktype = jsonData["atktype"];
					// When the JSON also has a num key, atktype is read as an array and each
					// element becomes an Atktype; otherwise it is a single object.
					if (((IDictionary)jsonData).Contains("num"))
					{
						for (int i = 0; i < atktype.Count; i++)
						{
							PVo.pAtktype.Add(new Atktype(atktype[i], _rb ,PVo.Uss));
						}
					}
					else
					{
						PVo.pAtktype.Add(new Atktype(atktype, _rb ,PVo.Uss));
					}	
				}

				//硬直次数 大于，小于n次  概率优化
				if (((IDictionary)jsonData).Contains("atkhurt"))
				{
					var atkHurt = jsonData["atkhurt"];
					PVo.pAtkHurt = new AtkHurt(atkHurt, _rb ,PVo.Uss);
				}


				//显示特效 减益 几率降低
				if (((IDictionary)jsonData).Contains("seff"))
				{
					var seff = jsonData["seff"];

					PVo.pSeff = new Seff(seff,_rb,PVo.Uss);
					// The optional sbuff is nested inside seff and reuses the passive's Uss.
					if (((IDictionary)seff).Contains("sbuff"))
					{
						var sbuff = seff["sbuff"];
						PVo.pSeff.sbuff = new SeffBuff(sbuff, PVo.Uss);
					}
				}

				//自己攻击敌人日常效果    ps:毒 冰冻之类
				if (((IDictionary)jsonData).Contains("buff"))
				{
					var buff = jsonData["buff"];
					PVo.pBuff = new Buff(buff, _rb ,PVo.Uss);
				}
				//受敌人攻击日常效果
				if (((IDictionary)jsonData).Contains("buffer"))
				{
					var buffer = jsonData["buffer"];

					PVo.pBuffer = new Buffer(buffer, _rb,PVo.Uss);

				}
				//自身血量 日常效果
				if (((IDictionary)jsonData).Contains("hpRole"))
				{
					var hpRole = jsonData["hpRole"];

					// pRoleHp is created once and shared; each sub-part present in a later entry
					// replaces only that part.
					if (PVo.pRoleHp == null)
						PVo.pRoleHp = new RoleHp();

					if (((IDictionary)hpRole).Contains("hpHurt")){
						var hpHurt = hpRole["hpHurt"];
						PVo.pRoleHp.hphurt = new HpHurt(hpHurt, PVo.Uss);
					}
					if (((IDictionary)hpRole).Contains("hpKill")){
						var hpKill = hpRole["hpKill"];
						PVo.pRoleHp.hpkill = new HpKill(hpKill , PVo.Uss);
					}
					if (((IDictionary)hpRole).Contains("btn")){
						var btn = hpRole["btn"];
						PVo.pRoleHp.timenum = new HurtTimeNum(btn ,PVo.Uss);
					}
					if (((IDictionary)hpRole).Contains("hpAtk")){
						var hpAtk = hpRole["hpAtk"];
						PVo.pRoleHp.hpAtk = new HpAtk(hpAtk, _rb, PVo.Uss);
					}
				}
				//技能数量决定施放时机
				if (((IDictionary)jsonData).Contains("skill"))
				{
					var skill = jsonData["skill"];
					PVo.pSkill = new PSkill(skill,_rb);
				}
			}
		}

		// Assigned even when null, so a role with only old-style passives gets a null passvieVo.
		_rb.Data.passvieVo = PVo;
	}

	/// <summary>
	/// 初始化被动
	/// </summary>
	/// <param name="role">角色</param>
	public void P_Init(RoleBase role)
	{
		FightRoleVo fr = role.Data;
		if (fr.passvieVo == null)
		{
			return;
		}
		if (fr.passvieVo.pSeff != null){
			Seff seff = fr.passvieVo.pSeff;
			float pDefAdd = 0;
			float attackAdd = 0;
			float crit = 0;
			
			if (seff.IsSeff == 1){
				pDefAdd = fr.property.pDef * seff.pDef;
				attackAdd = fr.property.attack * seff.atk;
			}else{
				crit = seff.crit;
			}
			var special = fr.passvieVo.pSeff.sbuff;
			role.P_Eff_Buff();
			
			for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
			{
				RoleBase male = GameInfo.SelfSideStageObjects.RoleList[i];
				if (male.Data != fr){
					switch (seff.target)
					{
						case 2:
							if (male.Data.career == 2){
								male.Data.property.attack += attackAdd;
							}
							break;
						case 0:
							male.Data.property.pDef += pDefAdd;
							break;
					}
				}
			}
		}
	}
	

	/// <summary>
	/// Random.value lies in [0,1], so the extension happens with probability 1 - pBuffer.pro. The
	/// Duration grows by the add fraction: Duration 4 with add 0.5 becomes 6. The same ssb instance
	/// is changed and returned.
	/// </summary>
	public User_skill_buff P_BuffChange(RoleBase role, User_skill_buff ssb)
    {
		FightRoleVo fr = role.Data;
		if (fr.passvieVo == null)
			return ssb;
		if (fr.passvieVo.pBuffer != null)
        {
			if (UnityEngine.Random.value >= fr.passvieVo.pBuffer.pro)
            {
                ssb.Duration += ssb.Duration * fr.passvieVo.pBuffer.add;
            }
        }
		return ssb;
    }

	/// <summary>
	/// Each attacker bonus (buff, atkhurt, hpHurt, hpKill) is added in turn and sees the running
	/// total. The defender's hpHurt is added after them.
	/// </summary>
	public float P_Hurt(RoleBase _arole, RoleBase _hrole, float _hurt, HurtVo hvo)
	{
        PassiveVo pAtk = _arole.Data.passvieVo;
		PassiveVo pHurt = _hrole.Data.passvieVo;
		// This may be null. The pBuff bonus is skipped then, but Atk_Hurt still receives it.
		BuffController target_buffController = _hrole.m_buffController;

		if (pAtk != null)
			{
				//攻击
				if (pAtk.pBuff != null)
				{
                if (target_buffController != null)
					_hurt += pAtk.pBuff.AtkHurtBuff(_arole, target_buffController, pAtk, _hurt, hvo.name);
				}
				if (pAtk.pAtkHurt != null)
					_hurt += pAtk.pAtkHurt.Atk_Hurt(_arole ,target_buffController , _hurt, hvo);
				if (pAtk.pRoleHp != null) {
					HpHurt hphurt = pAtk.pRoleHp.hphurt;
					if (hphurt != null)
						_hurt += hphurt.Hp_Hurt(_hrole, _arole, _hurt);
					HpKill hpkill = pAtk.pRoleHp.hpkill;
					if (hpkill != null)
						_hurt += hpkill.Hp_Kill(_hrole, _arole, _hurt, hvo.name);
				}

			}
			//防守
			if (pHurt != null)
			{
				if (pHurt.pRoleHp != null) {
					HpHurt hphurt = pHurt.pRoleHp.hphurt;
					if (hphurt != null)
					{
						_hurt += hphurt.Hp_Hurt(_hrole, _arole, _hurt);

						//一次无敌效果
						if (hphurt.Invincible && _hrole.Data.hp <= _hurt)
						{
							_hurt = _hrole.Data.hp - 1;
							hphurt.Invincible = false;
						}
					}

					HurtTimeNum htnum = pHurt.pRoleHp.timenum;
					if (htnum != null)
						htnum.Hurt_TimeNum(_hrole);

				}
			}
		
		//被动->吸血接口
		P_Vampire(_arole, hvo, _hurt);
		//被动->暴怒
		P_Rage(_hrole, hvo, _hurt);
		//被动->暴怒伤害提升
		_hurt += P_RageNum(_arole, _hurt);
		return  _hurt;
	}
	

	/// <summary>
	/// Consumes the defender's one-time invincibility: if the flag is still set, it is cleared and
	/// true is returned.
	/// </summary>
	public bool PInvincible(RoleBase _hrole)
	{
		PassiveVo pHurt = _hrole.Data.passvieVo;

		if (pHurt != null && pHurt.pRoleHp != null && pHurt.pRoleHp.hphurt!=null && pHurt.pRoleHp.hphurt.Invincible){
					pHurt.pRoleHp.hphurt.Invincible = false;
					return true;
		}
		return false;

	}
	/// <summary>
	/// 血量被动处理
	/// </summary>
	/// <param name="role"></param>
	public void P_HpHurt(RoleBase role)
	{
		if (role.Data.passvieVo == null)
			return;
		//Hp血量系列
		if (role.Data.passvieVo.pRoleHp != null) {
			HpAtk hpatk = role.Data.passvieVo.pRoleHp.hpAtk;
			if (hpatk != null)
			{
				// Current HP as a fraction of max, for example 300 / 1000 gives 0.3.
				var hpNum = role.Data.hp / role.Data.maxHp;
				hpatk.hpAtk(role, hpNum);
			}
		}
	}

	/// <summary>
	/// 施放技能后会触发
	/// </summary>
	/// /// <param name="role"></param>
	/// <param name="skill"></param>
	public void P_onSkill(RoleBase _role, string skill) {
		if (_role.Data.passvieVo == null)
			return;
		P_HitAtkType(_role, skill);
        
        if (_role.Data.passvieVo.pSkill == null || !skill.Contains("Skill"))
            return;
        PSkill pskill = _role.Data.passvieVo.pSkill;
        if (skill != pskill.Name)
        {
            pskill.current++;
            if (pskill.current >= pskill.Once)
            {
                if (pskill.cd != 0)
                {
                    if (FightPause.runTime-pskill.ccd>= pskill.cd|| pskill.ccd == 0) {
                        _role.Data.skills[pskill.Name].Reset(0);
                        _role.ClickButtonSkill(pskill.Name);
                        pskill.current = 0;
                        pskill.ccd = FightPause.runTime;
                    }
                }else{
                        _role.Data.skills[pskill.Name].Reset(0);
                        _role.ClickButtonSkill(pskill.Name);
                        pskill.current = 0;
                }
            }

        }
	}

    /// <summary>
    /// For each Atktype entry, bid builds a buff for the role and ebid one for the enemy, both at
    /// the passive's lv. An id of 0 means no buff on that side.
    /// </summary>
    public void P_HitAtkType(RoleBase _role, string SkillName, RoleBase _enemy = null, HurtVo _hurtvo = null)
	{ 
		if (_role.Data.passvieVo == null||SkillName==string.Empty)
			return;
		if (_role.Data.passvieVo.pAtktype==null)
			return;

        for (int i = 0; i < _role.Data.passvieVo.pAtktype.Count; i++)
        {
			var atype = _role.Data.passvieVo.pAtktype[i];
            User_skill_buff r_userbuff = null; 
			User_skill_buff e_userbuff = null; 
            int lv = _role.Data.passvieVo.lv;
            // Unity's bool conversion also treats a destroyed role or enemy as absent.
            if (_role && atype.bid != 0)
                r_userbuff = new User_skill_buff(lv , atype.bid);
            
            if (_enemy && atype.ebid != 0) 
                e_userbuff = new User_skill_buff(lv , atype.ebid);

			//触发Crit状态
			if (_hurtvo != null && _hurtvo.crit && atype.Name.ToLower().Contains("crit")){

				if (atype.atkname == null ||!SkillName.ToLower().Contains(atype.atkname))
					continue;
				if (_role != null && r_userbuff != null)
					P_Buff(_role, r_userbuff);
				if (_enemy != null && e_userbuff != null)
					P_Buff(_enemy, e_userbuff);
			}

			// The lower-cased skill name must contain the lower-cased entry Name. The switch then
			// matches Name exactly, and names not listed apply nothing.
			if (!SkillName.ToLower().Contains(atype.Name.ToLower()))
				continue;
            switch (atype.Name)
			{
				case "any":
					AtkTypeBuff(atype , _role , _enemy , r_userbuff ,  e_userbuff , lv );
					break;
					
				case "skill":
					AtkTypeBuff(atype , _role , _enemy , r_userbuff ,  e_userbuff , lv );
					break;

                case "Skill3":
                    // HPlost gives the self buff to the own-side role with the lowest HP fraction
                    // instead of using the target rules.
                    if (atype.state == "HPlost")
						P_Buff(MinimumRole(), r_userbuff);
					else
						AtkTypeBuff(atype , _role , _enemy , r_userbuff ,  e_userbuff , lv );
                    break;
                case "Skill1":
                    if (atype.state == "HPlost")
                        P_Buff(MinimumRole(), r_userbuff);
					else
						AtkTypeBuff(atype , _role , _enemy , r_userbuff ,  e_userbuff , lv );
						break;
				case "attack":
					AtkTypeBuff(atype , _role , _enemy , r_userbuff ,  e_userbuff , lv );
					break;
			}
		}

	}

	/// <summary>
	/// Target 0 buffs the role itself, 4 buffs every own-side role, 6 also gives each opponent a
	/// newly built ebid buff, and 7 buffs the enemy. Any other target does nothing.
	/// </summary>
	private void AtkTypeBuff(Atktype atype , RoleBase _role , RoleBase _enemy , User_skill_buff r_userbuff , User_skill_buff e_userbuff , int lv )
	{
		//根据目标Target 给BUFF
		if (atype.target == 0){
			if (_role != null && r_userbuff != null)
				P_Buff(_role, r_userbuff);
		}else if (atype.target == 4){
			for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
			{
				RoleBase male = GameInfo.SelfSideStageObjects.RoleList[i];
				P_Buff(male , r_userbuff);
			}
		}else if (atype.target == 6){
			
			for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++) {
				RoleBase male = GameInfo.SelfSideStageObjects.RoleList[i];
				P_Buff(male ,r_userbuff);
			}
	
			for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++) {
				RoleBase enemy = GameInfo.OpponentStageObjects.RoleList[i];
				P_Buff(enemy ,new User_skill_buff(lv , atype.ebid));
			}
		}
		else if (atype.target == 7){
			if (_enemy != null && e_userbuff !=null)
				P_Buff(_enemy, e_userbuff);
		}
	}

	//被动->吸血
	private void P_Vampire(RoleBase _rb, HurtVo _hurtVo ,float _hurtNum = 0)
	{
		//被动->吸血
		if (_rb.PassiveManger == null)
			return;
		// Only attacks as classified by GameInfo.IsAttack heal. The heal is damage times hurtNum,
		// for example 200 × 0.1 = 20.
		if (_rb.PassiveManger.Vampire != null && GameInfo.IsAttack(_hurtVo.name))
		{
			var hurt = _hurtNum * _rb.PassiveManger.Vampire.hurtNum;
			_rb.SetUIBloodHurt(hurt, GameInfo.HurtType.AddHp);
			// The heal is added in full whenever hp is below maxHp.
			if (_rb.Data.hp < _rb.Data.maxHp)
			{
				_rb.Data.hp += hurt;
			}
		}
	}

	private void P_Rage(RoleBase _rb, HurtVo _hurtVo, float _hurtNum = 0)
	{
		//被动->暴怒
		if (_rb.PassiveManger == null)
			return;

		if (_rb.PassiveManger.Rage != null) {

            PassiveVo rage = _rb.PassiveManger.Rage;
			// Each threshold fires once when hp is at or below it, and re-arms once hp rises above
			// it. With thresholds 600 and 200, hp 550 fires the 600 one; hp 650 later re-arms it.
			for (int i = 0; i < rage.RageHpVo.Count; i++) {
                if (_rb.Data.hp <= rage.RageHpVo[i].currentHp && !rage.RageHpVo[i].Isimplement)
                {
					// The rage effect object is shown if it exists; otherwise the role's
					// P_Eff_Buff is used instead.
					if (rage.atkEffClass != null)
						(rage.atkEffClass as PassiveSkill).Enable();
					else
						_rb.P_Eff_Buff();

					rage.RageHpVo[i].Isimplement = true;
					rage.IsRage = true;
                }
				if (_rb.Data.hp > rage.RageHpVo[i].currentHp)
                {
					rage.RageHpVo[i].Isimplement = false;
				}
			}
		}
	}

    public float P_RageNum(RoleBase _rb, float _hurtNum = 0)
    {
        float a = 0;
        if (_rb.PassiveManger == null)
            return a;
        if (_rb.PassiveManger.Rage != null)
        {
			// IsRage is set by P_Rage and cleared by the PassiveSkill timer. While it is set, the
			// bonus is damage times hurtNum, for example 100 × 0.3 = 30.
			if (_rb.PassiveManger.Rage.IsRage) {
				a = _hurtNum * _rb.PassiveManger.Rage.hurtNum;
				return a;
			}
			else
				return a;
		}
        return a;
    }
    //被动->击晕
	public void P_KnockDown(RoleBase toRb, RoleBase atkRb, HurtVo _hurtVo = null, float _hurtNum = 0)
	{ 
    	if (toRb.PassiveManger == null)
    		return;
    	if (toRb.PassiveManger.KnockDown!=null)
    	{
    		PassiveVo kd = toRb.PassiveManger.KnockDown;
    		(kd.toAtkEffClass as PassvieKnockDown).AddKnockDown();
	    }
	}

	/// <summary>
	/// Applies the role's KnockDown passive buff to toRole and returns whether the role has one.
	/// </summary>
	public bool P_GetBuff(RoleBase role, RoleBase toRole){
		if (role.PassiveManger == null)
            return false;
        if (role.PassiveManger.KnockDown == null)
            return false;
		
		P_BuffHandle(toRole, role.PassiveManger.KnockDown);
		return true;
	}
	
	/// <summary>
	/// BuffId is parsed with int.Parse, which throws on non-numeric text. Type 36 buffs receive the
	/// hit through ParamForAddBuff. Any hit also goes to OnHitArm after the buff is added.
	/// </summary>
	public void P_BuffHandle(RoleBase owner, PassiveVo _pVo = null ,HurtVo hurt = null){
		if (_pVo == null) 
		{
			return;
		}
		var buff = new User_skill_buff(_pVo.lv,int.Parse( _pVo.BuffId));
		if (buff.BaseSkillBuff.type == 36){
			var para = new ParamForAddBuff();
			para.hurt = hurt;
			owner.m_buffController.AddBuff(owner.Data.eid, owner, buff, null, para);
		}else{
			owner.m_buffController.AddBuff(owner.Data.eid, owner, buff, null, null);
		}			
        if(hurt != null){
		    owner.m_buffController.OnHitArm(hurt);
        }
	}
    public void P_BuffHandle(RoleBase owner, int buffid , int lv)
	{
        // Non-positive ids add nothing.
        if (buffid <= 0)
        {
            return;
        }
        var buff = new User_skill_buff(lv, buffid);
        owner.m_buffController.AddBuff(owner.Data.eid, owner, buff, null, null);
    }

   private void P_Buff(RoleBase rb, User_skill_buff ubuff)
    {
		if (rb == null || ubuff == null)
			return;
		// Rolls against the buff's ratio: ratio 0.25 succeeds on about one call in four.
		if (UnityEngine.Random.value < ubuff.BaseSkillBuff.ratio)
		{
			rb.m_buffController.AddBuff(rb.Data.eid, rb, ubuff , null , null);
		}
	}

	//释放战斗 清除被动
	public void P_Remove(PassiveManagement _pass)
	{ 	
        if (_pass == null)
            return;
		if (_pass.Rage != null && _pass.Rage.atkEffClass != null)
		{
			GameObject.Destroy((_pass.Rage.atkEffClass as PassiveSkill).gameObject);
		}
        _pass = null;
	}
	/// <summary>
	/// Picks the own-side role with the lowest hp/maxHp. Ties keep the earlier role, and an empty
	/// list makes male[0] throw.
	/// </summary>
	RoleBase MinimumRole()
    {
        List<RoleBase> male = GameInfo.SelfSideStageObjects.RoleList;
        RoleBase min = male[0];

        for (int i = 0; i < male.Count; i++)
        {
            if (min.Data.hp / min.Data.maxHp > male[i].Data.hp / male[i].Data.maxHp)
            {
                min = male[i];
            }
        }
        Debug.Log("Minimum:"+min.gameObject.name);
		return min;
    }
}
