/*
 * Drives a battle role's combat flow: starting attacks, skills, mount summons and sprint attacks,
 * moving between animation states, taking damage and healing, dying, and going back to a pool.
 * Input and AI entry points such as ClickButtonSkill and NormalAttack end in SetStutus or
 * SetStatusNow, which change the animator state and fire skill and state events. Hurt runs damage
 * through boss rules, passives, buffs and the shield before it lowers hp and calls HpZero. HpZero
 * starts the death chain: OnDie, then DeathAction, then remove and later removeEnemy. Flags such
 * as IsDie, IsInDie, skillArmor2, hitRecover and isInGround are shared across all of these
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.Enum;
using M;
using M.Effect;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
    public void SprintAttack()
    {
        if (!IsAttackAniIng)
        {
            // Goes through SetStutus, so nothing happens if the role is dead, already busy, or
            // already in the Attack5 state.
            SetStutus(NormalEnum.KeyCodeSkill.Attack5.ToString());
            if (career == 2)
            {
                int speed = 12;
                // Horizontal launch speed: facing "left" gives -12, any other facing gives +12.
                var movedir= new Vector2(Face == "left" ? speed * -1 : speed, 0);
                var _force = new com.ootii.Physics.Force
                {
                    Value = new Vector3(movedir.x, 0, 0),
                    Type = ForceMode.VelocityChange,
                    StartTime = Time.time
                };
                ApplyForce(_force);
                // The planned move velocity is cleared at the same time as the VelocityChange
                // force is applied.
                moveVelocity = Vector2.zero;
            }
        }
    }
    public void SprintAttackEnd()
    {
        SetStutus(NormalEnum.KeyCodeSkill.Idle.ToString());
        tbNmae = string.Empty;
        // Stops any leftover physics velocity from the sprint before the AI takes control again.
        m_rigidbody2d.velocity = Vector2.zero;
        ChangeAI();
    }

    /// <summary>
    /// 普通攻击
    /// </summary>
    /// <param name="isCD"></param>
    public void NormalAttack(bool isCD = false)
    {
        // isCD lets a caller attack even while cd is still counting down. After the attack, cd is
        // reloaded from the current attack's cooldown.
        if (cd == 0 || isCD)
        {
            if (IsDie == false && pAarm)
            {
                ControllerNormalAttack(0, 0);

                cd = curAtk.cd;
            }
        }
    }

    /// <summary>
    /// 点击笔记技能
    /// </summary>
    /// <param name="name"></param>
    public void ClickNotesSkill(string name)
    {
        // Queues a follow-up only while the role is attacking, casting or sprinting. When the role
        // is idle, the click does nothing.
        if(IsAttackAniIng || IsSkill || IsSprint)
        {
            if (GetCd(name) == 0)
            {
            
                // Maps the skill name to a numeric id. "Aoyi" gives 500. "Skill20" reads the
                // character at index 5 ('2') and gives 200. A name like "Skill3" gives '3'*10 =
                // 30.
                if(name=="Aoyi")
                {
                    ClickSkillId = 500;
                }
                else if (name == "Skill20" || name == "Skill30")
                {
                    ClickSkillId = int.Parse(name.Substring(5, 1)) * 100;
                }
                else
                {
                    ClickSkillId = int.Parse(name.Substring(5, 1))*10;
                }
                if (IsThird)
                {
                    // The second queued slot fills only once per state: it needs the first slot to
                    // have been queued in this same state (curretStuts == NextCurrent). Clearing
                    // NextCurrent stops it from filling again.
                    if(!IsNextOneAttack && curretStuts == NextCurrent)
                    {
                        NextOne = ClickSkillId;
                        IsNextOneAttack = true;
                        NextCurrent = "";
                    }
                }
                else
                {
                    IsNextOneAttack=false;
                }
                if (!IsNextAttack || Isteach||IsNextAttack)
                {
                    Next = ClickSkillId;
                    IsNextAttack = true;
                    // Records which state the follow-up was queued in, so a later click can check
                    // it against the current state.
                    NextCurrent= curretStuts;
                    NextName = name;
                }
            }
        }
    }

    /// <summary>
    /// 点击技能按钮
    /// </summary>
    /// <param name="key"></param>
    public virtual void ClickButtonSkill(string key)
    {
        // Input before the start selection is finished is ignored.
        if (!_isAfterStartSelet) return;
        if (m_buffController.isChangeAnimal || !IsInGround())
            return;

        // Only the main player sees cooldown tips. Aoyi always shows a tip. Other skills show one
        // only if more than 2 has passed since the cooldown began. For example, max 10 with 9
        // remaining gives no tip, and 7 remaining gives a tip.
        if (FightEntrance.MainPlayer == this && GetCd(key) > 0)
        {
            if (key == "Aoyi")
                DataPort.tip.ViewSys(Language.Get(44050), true);
            else
            {
                if (Data.GetCdMax(key) - Data.GetCd(key) > 2f)
                {
                    DataPort.tip.ViewSys(Language.Get(44051), true);
                }
            }
        }

        // GetCanSkill is the real gate. The tip check above does not stop the cast.
        if (GetCanSkill(key))
        {
            if (M.BaseISingleton<PublicCdManager>.IsValid())
            {
                M.BaseISingleton<PublicCdManager>.I.UseSkill(this);
            }
            // Locks onto pAarm first. For any key other than Mount, this is replaced below by the
            // AI's current target, or by an empty array.
            if (pAarm) {
               IHit hit1 = pAarm.GetComponent<IHit>();
               if (hit1 != null)
               {
                   lockTargets = new IHit[] { hit1 };
               }                       
            }
            if (key == "Mount")PlayRideSkill();
            else 
            {
                IHit hit = aiManager.curArm as IHit;
                if (hit!=null)
                {
                    IHit[] _targets = new IHit[] { hit };
                    lockTargets = _targets;
                }
                else
                {
                    IHit[] _targets = Array.Empty<IHit>();
                    lockTargets = _targets;
                }
                if (key == "Aoyi")
                {
                    // Aoyi uses up all rage. The state change and release happen in the callback
                    // after the cut-in effect. The callback does nothing if the fight ended during
                    // the effect.
                    rage = 0;
                    Battle.InGameManager.I.ShowAoYiSkillEffect(Data.name,()=> {
                        if (GameInfo.isFightEnd) return;
                        WalkDir = 0;
                        m_rigidbody2d.velocity = Vector3.zero;
                        moveVelocity = Vector2.zero;
                        // SetStatusNow is used here instead of SetStutus, so the busy-flag guards
                        // do not block the ultimate.
                        SetStatusNow(key,0);
                        ReleaseSkills(key);
                    });            
                }
                else
                {
                    // Movement is stopped before the skill state starts, so the role casts in
                    // place.
                    WalkDir = 0;
                    m_rigidbody2d.velocity = Vector3.zero;
                    moveVelocity = Vector2.zero;
                    SetStutus(key);
                    ReleaseSkills(key);
                }
                if (PassiveManger!=null)
                {
                    PassiveManger.P_onSkill(this, key); 
                }
                // Cancels any pending attack-window timeout, so it cannot end this skill early.
                CancelInvoke("AtkValidTimeEnd");
            }
        }
    }

    /// <summary>
    /// 释放技能
    /// </summary>
    /// <param name="name"></param>
   public virtual void ReleaseSkills(string name)
    {
        // Charges the skill's use on the role data, then adds the skill's configured anger to this
        // role, then notifies the game manager.
        _data.UseSkill(name);
        Rage(NameToSkillData(Data, name).anger);
        Battle.InGameManager.I.OnSkill(this);
    }

    /// <summary>
    /// 骑宠技能
    /// </summary>
    public void PlayRideSkill()
    {
        FightRoleVo fightRoleVo;
        // In PvP the mount skill is read from this role's own data. Elsewhere it comes from the
        // main role data.
        if (GameInfo.fightSType.isPvp)
        {
            fightRoleVo = Data;
        }
        else
        {
            fightRoleVo = GameInfo.mainRoleData;
        }
        fightRoleVo.UseSkill(NormalEnum.KeyCodeSkill.Mount.ToString());
        var _RideVo = new FightRoleVo();
        _RideVo = GameInfo.AddRide(Data, GameInfo.rideUIId, fightRoleVo.skills[NormalEnum.KeyCodeSkill.Mount.ToString()]);
        Vector3 targetV3;
        // Sheep and Redrobot mounts appear at the summoner's x. Other mounts appear 3 units inside
        // the camera edge: the left edge when localScale.x is positive, the right edge otherwise.
        // Every mount spawns at y 0.8 and 2 in front on z.
        if (_RideVo.name.Contains("Sheep") || _RideVo.name.Contains("Redrobot"))
        {
            targetV3 = new Vector3(transform.position.x, 0.8f, m_transform.position.z + 2);
        }
        else
        {
            if (transform.localScale.x > 0)
                targetV3 = new Vector3(cameraManager.leftXBorder + 3f, 0.8f, m_transform.position.z + 2);
            else
                targetV3 = new Vector3(cameraManager.rightXBorder - 3f, 0.8f, m_transform.position.z + 2);
        }
         
        _RideVo.property = fightRoleVo.property;
        // The mount inherits the summoner's stats, and the summoner's Mount skill is copied into
        // the mount's Skill1 slot, so it casts that skill as its own first skill.
        _RideVo.skills[NormalEnum.KeyCodeSkill.Skill1.ToString()] = fightRoleVo.skills[NormalEnum.KeyCodeSkill.Mount.ToString()];
        GameObject temp = Instantiate(LoadManager.GetBundleAsset<GameObject>(_RideVo.assetBundle, _RideVo.name),targetV3, Quaternion.identity);
        RoleBase rideBase = temp.GetComponent<RoleBase>();
        rideBase.InitData(_RideVo);
        temp.transform.localScale = m_transform.localScale;
        // The mount is tracked in listRide once InitData and the facing copy are done.
        listRide.Add(rideBase);
        onSkill(NormalEnum.KeyCodeSkill.Mount.ToString(), fightRoleVo);
    }

    /// <summary>
    /// 进行移动攻击假的推力
    /// </summary>
    protected virtual bool FlagClickDrag()
    {
        // Returns true only for the living main role that is standing on ground, not stunned, not
        // paused and not in stealth.
        if (Pause)
            return false;
        if (IsStealth)
            return false;
        if (!IsDie && IsMainRole&& isInGround && allStunTime <= 0)
            return true;

        return false;
    }

    /// <summary>
    /// 是否可以设置状态
    /// </summary>
    public bool canSetStateInBool { get { return !(IsAttackAniIng || IsSkill || IsInDie || IsHurtFly || IsSprint || IsStartAct); } }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="_curent">动画状态</param>
    /// <param name="time">状态播放时间 前置等待时间</param>
    public virtual void SetStutus(string _curent, float time = 0f)
    {
        // A dead role refuses Back, Run, Died and Idle from this path. DeathAction sets Died
        // through SetStatusNow instead.
        if (IsDie)
        {
            if (_curent == NormalEnum.KeyCodeSkill.Back.ToString() || _curent == NormalEnum.KeyCodeSkill.Run.ToString()
                || _curent == NormalEnum.KeyCodeSkill.Died.ToString() || _curent == NormalEnum.KeyCodeSkill.Idle.ToString())//死亡不添加某些状态动作
                return;
        }
        // Enter and Exit states lock out every change that goes through this method.
        if (curretStuts == NormalEnum.KeyCodeSkill.Enter.ToString() || curretStuts == NormalEnum.KeyCodeSkill.Exit.ToString())//进入退出状态动作
            return;
        if (IsAttackAniIng || IsSkill || IsInDie || IsHurtFly || IsSprint || IsStartAct)
 return;
        
        // Re-setting the current state is a no-op, so the animation does not restart.
        if (CanSetStutus(_curent))
        {
            // Leaving a skill for any non-skill state drops the skill armour flag that
            // SetStatusNow turned on.
            if (!GameInfo.IsSkill(_curent))//如果下一个动画不是技能动画状态，关闭无敌状态
                skillArmor2 = false;
            if(_curent == NormalEnum.KeyCodeSkill.AttackCounter.ToString())
            {
                steelBody = true;
            }
            // Skill target locks are cleared on every accepted state change.
            skillLockTargets = new IHit[0];
            SetStatusNow(_curent, time);
            // onSkill fires only when the new state is a skill or Aoyi and the role's data has an
            // entry for that skill.
            if (GameInfo.IsSkill(curretStuts) || curretStuts.Equals(NormalEnum.KeyCodeSkill.Aoyi.ToString()))
            {
                if (onSkill != null && _data.skills.ContainsKey(curretStuts))
                {
                    onSkill.Invoke(curretStuts, _data);
                }
            }
           
            if (_curent == NormalEnum.KeyCodeSkill.Idle.ToString())
            {
                moveVelocity = Vector2.zero;

            }
            
           
        }
    }


    /// <summary>
    /// The base rule only refuses the state that is already current. Overrides can add more rules.
    /// </summary>
    public virtual bool CanSetStutus(string _curent)
    {
        return curretStuts != _curent;
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="_curent">动画状态</param>
    /// <param name="time">状态播放时间 前置等待时间</param>
    public void SetStatusNow(string _curent, float time = 0)
    {        
        // Unlike SetStutus, this checks only CanSetStutus. It ignores death, Enter/Exit and the
        // busy flags.
        if (CanSetStutus(_curent))
        {
            //如果攻击动作不那么快
            if (!GameInfo.IsAttack(_curent) && !GameInfo.IsAtkInSkill(_curent))
                SetAnimationSpeed(1);

            string oldStatus = curretStuts;
            // Effects bound to the old state id are cleaned. A new id is made from the state name
            // plus the real time, so entering the same state again later gets a different id.
            M.BaseINetSingleton<EffectManager>.I.CleanRoleState(curstatusId);
            curstatusId = (_curent + Time.realtimeSinceStartup).GetHashCode();
            // Switches instantly, with zero transition time, on layer 0. time is the fixed-time
            // offset into the target state, so the clip starts that many seconds in.
            animator.CrossFadeInFixedTime(_curent, 0, 0, time);
            curretStuts = _curent;

            // JugeAnimatorEnd is called right after curretStuts is updated.
            JugeAnimatorEnd();

            
            if (GameInfo.IsSkill(curretStuts) ||curretStuts.Equals(NormalEnum.KeyCodeSkill.Aoyi.ToString()))
            {
                
                skillArmor2 = true;
            }
            if(GameInfo.IsSkill(curretStuts))
            {
                FightTeachManager.OnTarget(FightTeachType.Skill,this);
            }
            if (OnSetStatus != null)
            {
                // Listeners get both the old and the new state name.
                OnSetStatus(this, oldStatus, _curent);
            }
                
        }
    }

    /// <summary>
    /// 攻击动画结束
    /// </summary>
    public virtual void AttackEnd()
    {
        // If AttackRecord returns true, the attack goes on (for example a queued combo), so
        // nothing is reset.
        if (AttackRecord())
            return;
        skillArmor2 = false;
        // Clears every queued combo slot before going to Idle, so no stale follow-up fires later.
        JsAttackOnes = Next = NextOne = 0;
        NextCurrent = "";
        SetStutus(NormalEnum.KeyCodeSkill.Idle.ToString());
        AIAttackEnd();
        tbNmae = string.Empty;
    }

    public void AIAttackEnd()
    {
        // Runs AI attack sets. With AttackMax 3: the first end sets ASetNum to 1 and starts attack
        // 1, the next starts attack 2, and the third sets ASetNum to 3, which resets the set.
        if (IsASetAttack)
        {
            ASetNum++;
            if (ASetNum >= AttackMax)
            {
                ASetNum = 0;
                IsASetAttack = false;
            }
            else
            {
                ControllerNormalAttack(ASetNum,4);
            }
        }
        // The AI moves to its next behaviour only when no attack set is running and buoyant force
        // is off.
        if (!IsASetAttack && aiManager != null&& !useBuoyantForce)
        {
            aiManager.OnCompleteChange(curAiCvo);
        }
    }

    /// <summary>
    /// 刷新CD
    /// </summary>
    public void RefreshCd()
    {
        cd = 0;
        IsAttack = true;
        // Stops any scheduled RefreshCd call, so the cooldown is not reset a second time.
        CancelInvoke("RefreshCd");
    }

    /// <summary>
    /// 加血
    /// </summary>
    /// <param name="_hp"></param>
    public void AddHp(float _hp)
    {
        // Dead roles and finished fights take no healing.
        if (!IsDie && !GameInfo.isFightEnd)
        {
            _data.hp += _hp;
            // Hp is clamped to maxHp, but the shown number is the requested amount. For example,
            // hp 90 of 100 healed by 30 ends at 100 but shows 30.
            _data.hp = Mathf.Min(_data.hp, _data.maxHp);
            SetUIBloodHurt(_hp,GameInfo.HurtType.AddHp);
            if (onChangeHp != null)
                onChangeHp(this._data);
        }
    }
    
    /// <summary>
    /// 是否可以可以执行护盾击破
    /// </summary>
    protected virtual bool hasArmorBreak => Data.IsBoss && !realSteelBody;

    /// <summary>
    /// 执行护盾击破
    /// </summary>
    private void OnRecover0()
    {
        // Called when the hitRecover bar crosses zero. It triggers the break effect and interrupts
        // the boss's current skill or attack.
        if (hasArmorBreak)
        {
            ArmorBreak.OnBreak(this);
            BreakeSkillAndAttack();
        }
    }

    /// <summary>
    /// 受伤结算
    /// </summary>
    /// <param name="_hurt"></param>
    /// <param name="_role">相对角色</param>
    public virtual void Hurt(HurtVo _hurt, RoleBase _role)
    {
        // Full invincibility and a finished fight skip everything, including the red flash.
        if (realInvincible || GameInfo.isFightEnd)
            return;
        float mHurt = _hurt.hurt;
        if (FightTypeBoss.isValid)
        {
            // Boss fight rules may rescale the raw damage before any other step.
            mHurt = FightTypeBoss.I.SpecialHurtHandle(Data, mHurt);
        }

        //导致受击效果的暂时只有 伤害数值，给予的霸体数值，
        if (!IsDie && !IsStealth)
        {

            // The value before the hit is kept so OnRecover0 fires only on the hit that takes the
            // bar from above zero to zero or below.
            float dieHitRecover = hitRecover;  //记录受伤之前的霸体值
            //前后摇角色不用走AddHitRecover
            if (!_data.IsBoss|| (!ValueBar.isRecovering && lastHitRecoverTime == 0))
            hitRecover -= _hurt.hitRecover;
            //大招不增加霸体
            if (_hurt.hitType == HitType.NODamage)
                return;
            bool boomRecover = false;
            // boomRecover marks a boss with its bar broken. It is passed to the damage number
            // display.
            boomRecover = hitRecover <= 0 && _data.IsBoss;
            switch (VersionInit.Instance.versionVo.roleFormulaType)
            {
                case VersionEnum.RoleFormulaType.AddHpBar:
                    break;
                case VersionEnum.RoleFormulaType.PublicHpBar:
                    // In the shared-hp-bar mode, a broken bar multiplies damage by 1.5: 100
                    // becomes 150.
                    if (hitRecover <= 0)
                        mHurt *= 1.5f;
                    break;
            }

            //被玩家击中时累加伤害
            if (_role != null)
            {
                if (PassiveManger != null)
                {
                    mHurt = PassiveManger.P_Hurt(_role, this, mHurt, _hurt);
                }
                // The attacker's atkMax keeps the largest hit so far, measured after passives but
                // before the buff bonus below.
                _role.Data.atkMax =  _role.Data.atkMax >= mHurt? _role.Data.atkMax : mHurt;
                // 预处理 有关角色自身是否受到某一BUFF影响，而伤害相应增加
                float buffAddPro = _role.m_buffController.HurtBuffAddPro(this.m_buffController);
                if (buffAddPro != 0)
                {
                    // The buff bonus is proportional: 100 damage with a 0.2 rate becomes 120.
                    mHurt += mHurt * buffAddPro;
                    Debug.Log("遇到某类buff伤害增加："+ mHurt * buffAddPro + ":增加率:" + buffAddPro);
                }
            }
            
            // The hurt total counts at most the hp that was left, so overkill is not counted.
            Data.hurtHp += mHurt > Data.hp ? Data.hp : mHurt;
            if (shieldBlood > 0)
            {
                // The shield takes the hit first. With shield 30 and damage 50, the shield reaches
                // -20, so hp loses 20 and the shield is set to 0. Damage that the shield fully
                // absorbs never reaches hp.
                shieldBlood = shieldBlood - mHurt;
                if(shieldBlood <=0)
                {
                    _data.hp -= Math.Abs(shieldBlood);
                    shieldBlood = 0;
                }
            }
            else
            {
                _data.hp -= mHurt;
            }

            if (dieHitRecover > 0 && hitRecover<=0)
                OnRecover0();
            
            
            //将字体效果统一以人为单位进行显示
            GameInfo.HurtType hurtType = (GameInfo.HurtType)(_hurt.crit ? 1 : 0);
            SetUIBloodHurt(mHurt, hurtType, boomRecover);
             // HpZero runs after the number is shown, so a killing blow still displays its damage.
             HpZero();
           
            //如果对面是主角而且已经死了，主角奖励怒气
            if (_role != null)
            {
                Rage(_hurt.anger);
                // On a kill, the main role of the other side gets rage: RageArray[2] if the
                // killing hit was Aoyi, RageArray[3] otherwise.
                if (_data.hp <= 0)
                {
                    string type = (Data.type == "enemy" ? "Role" : "enemy");
                    RoleBase boss = GameInfo.listAllRole.Find(d => { return d.Data.type == type && d.Data.mainRole == true; });
                    if (boss != null)
                    {
                        if (_hurt.name == NormalEnum.KeyCodeSkill.Aoyi.ToString())
                        {
                            boss.Rage(GameConfig.RageArray[2]);
                        }
                        else
                            boss.Rage(GameConfig.RageArray[3]);
                    }
                }

            }
            //数值保存
            _data.hitRecover = hitRecover;
            //通知 AI 头顶血条显示
            if (onChangeHp != null)
                onChangeHp(this._data);

            if (FightTypeBoss.isValid)                
            {
                FightTypeBoss.I.HurtSave(Data, mHurt);               
            }
            
        }

        // The red flash also runs for stealthed or already dead roles, as long as hp is above
        // zero.
        if(_data.hp > 0)
            StartCoroutine(RedBody());
    }

    /// <summary>
    /// 长按掉落相关功能
    /// </summary>
    public virtual void BackLongPress() { }


    /// <summary>
    /// 击飞结束
    /// </summary>
    /// <returns></returns>
   protected virtual bool HurtStateEnd()
    {
        // Returns false while the role is airborne, so the hurt state stays on until the role
        // lands.
        if (!IsInGround())
            return false;
        IsHurt = false;
        IsHitBack = false;
        SetAnimationSpeed(1);
        SetStutus(NormalEnum.KeyCodeSkill.Idle.ToString());
        // A cut attack is closed through AttackEnd, so its combo and AI bookkeeping reset.
        if (IsCut)
        {
            AttackEnd();
            IsCut = false;
        }
        return true;


    }

    /// <summary>
    /// 角色是否落地
    /// </summary>
    /// <returns></returns>
    public bool IsInGround()
    {
        return isInGround;
    }
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // isInGround is set only by colliders tagged "Ground".
        if (collision.gameObject.CompareTag("Ground") && !isInGround)
        {
            isInGround = true;
            return;
        }
    }
    protected virtual void OnCollisionStay2D(Collision2D collision)
    {
        // Stay sets the flag again if the role is still touching a Ground collider after an Exit
        // from a different one cleared it.
        if (collision.gameObject.CompareTag("Ground") && !isInGround)
        {
            isInGround = true;
            return;
        }
    }
    protected virtual void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ground") && isInGround)
        {
            isInGround = false;
            return;
        }
    }
    void OnTrigger(GameObject coll)
    {
        
    }

    /// <summary>
    /// 判断死亡
    /// </summary>
    /// <param name="force">强行死亡</param>
    public virtual void HpZero(bool force = false)
    {
        // IsDie makes this run once. force kills whatever the hp is.
        if (!IsDie)
        {
            if (_data.hp <= 0 || force)//血量为0
            { 
                _data.hp = 0;
                IsDie = true;
                // All buffs are removed at the moment of death.
                m_buffController.RemoveAllBuff();

                if (bloodTrack)
                {

                    bloodTrack.SetEnabled(true);
                }

                StartCoroutine(OnDie());
                if (PassiveManger != null)
                {
                    PassiveManger.P_Remove(PassiveManger);
                }
            }
        }
    }

    protected virtual IEnumerator OnDie()
    {
        // Waits one frame before the fight is told of the death and the death animation is chosen.
        yield return null;
        fight.JudgeDeath(this);
        bool die = StealthDie && !_hideOrappear;
        // The Died animation plays unless the role is in an air-hit, knockdown, knockback,
        // stand-up, fall or fall-down state. Roles that died hidden with StealthDie set (see
        // SpecialBoss) always get it.
        if (curretStuts != NormalEnum.KeyCodeSkill.AirHit1.ToString() && curretStuts != NormalEnum.KeyCodeSkill.AirHit2.ToString() && curretStuts != NormalEnum.KeyCodeSkill.AirHit3.ToString()
            && curretStuts != NormalEnum.KeyCodeSkill.KnockDown1.ToString() && curretStuts != NormalEnum.KeyCodeSkill.KnockDown2.ToString() && curretStuts != NormalEnum.KeyCodeSkill.KnockDown3.ToString()
            && curretStuts != NormalEnum.KeyCodeSkill.KnockBack1.ToString() && curretStuts != NormalEnum.KeyCodeSkill.KnockBack2.ToString() && curretStuts != NormalEnum.KeyCodeSkill.KnockBack3.ToString()
            && curretStuts != NormalEnum.KeyCodeSkill.StandUp1.ToString() && curretStuts != NormalEnum.KeyCodeSkill.StandUp2.ToString() && curretStuts != NormalEnum.KeyCodeSkill.StandUp3.ToString()
            && curretStuts != NormalEnum.KeyCodeSkill.Fall1.ToString() && curretStuts != NormalEnum.KeyCodeSkill.Fall2.ToString() && curretStuts != NormalEnum.KeyCodeSkill.Fall3.ToString()
            && curretStuts != NormalEnum.KeyCodeSkill.FallDown1.ToString() && curretStuts != NormalEnum.KeyCodeSkill.FallDown2.ToString() && curretStuts != NormalEnum.KeyCodeSkill.FallDown3.ToString()
            || die == true)
            DeathAction(true);
    }
    /// <summary>
    /// 结束死亡相关动作
    /// </summary>
    /// <param name="endAction"></param>
    /// <returns></returns>
    IEnumerator EndDeathAction(bool endAction=  true)
    {       
                        // Drops awards, waits 0.25 seconds, and reports the end of the death
                        // effect. If dieDisappear is set, it then plays the death effect and
                        // removes the role.
                        DiedDorp();
                        yield return new WaitForSeconds(0.25f);
                        fight.OnStarsEnd(this);
                        if (Data.dieDisappear)
                        {
                            Stars();
                            remove();
                        }
    }

    public virtual void DeathAction(bool playAnim)
    {
        // IsInDie makes SetStutus refuse further changes. The Died state is set through
        // SetStatusNow, which ignores that flag.
        IsInDie = true;
        if (playAnim)
        {         
            SetStatusNow(NormalEnum.KeyCodeSkill.Died.ToString());          
        }

        // Active forces and planned movement are cleared, so the corpse does not keep sliding.
        ReleaseAppliedForces();
        moveVelocity = Vector2.zero;
    }

    /// <summary>
    /// 死亡之后掉落道具
    /// </summary>
    protected virtual void DiedDorp()
    {
        // Nothing drops when the award string is null or empty.
        if (!string.IsNullOrEmpty(Data.awards))
            DorpItem(Data.awards);
    }


    /// <summary>
    /// 表示是否有效
    /// </summary>
    public bool valid { get { return _valid; } }
    /// <summary>
    /// 表示无效
    /// </summary>
    public void Invalid(bool all = true)
    {
        _valid = false;
        // Stopping coroutines also ends any pending RedBody flash or death sequence.
        StopAllCoroutines();
        CheckBloodTerack();
        if (all)
        {
            if (animator != null)
            {
                // Resets the animator to Idle and evaluates it at once, so a pooled object comes
                // back in an Idle pose.
                animator.Play("Idle");
                animator.Update(0f);
            }
            gameObject.SetActive(false);
        }
        else
        {
            // The partial form hides only the animator's object and leaves the root active.
            animator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 表示有效
    /// </summary>
    public void Valid(bool force = false)
    {
        // Calling this on an already valid role does nothing unless force is set.
        if (_valid && !force) return;
        _valid = true;
        CheckBloodTerack();
        // Restores full white, opaque colour after any tint or fade that was left on.
        WhiteBody();
        gameObject.SetActive(true);
        if (animator != null)
        {
            animator.gameObject.SetActive(true);
            // Custom state machine behaviours are initialised again after the animator object is
            // turned back on.
            InitCustomSMBs();
        }
    }

    /// <summary>
    /// 重置为强制回复状态
    /// </summary>
    public void ResetForceIdle()
    {
        Valid();
        IsAttack = true;
        IsHurt = false;
        IsHurtFly = false;
        SetStatusNow(NormalEnum.KeyCodeSkill.Idle.ToString());
    }

    /// <summary>
    /// 移除该角色
    /// </summary>
    public virtual void remove()
    {
        if (bloodTrack)
        {
            //血条保留给其他敌人复用
            bloodTrack.Reset();
            bloodTrack = null;
        }
        if (_data.type == "Role" && !_data.isCall)
        {
            SetStatusNow(NormalEnum.KeyCodeSkill.Idle.ToString());
            if (bloodTrack)
            {
                Destroy(bloodTrack.gameObject);
                bloodTrack.Reset();
                bloodTrack = null;
            }
            animator.Update(0.01f);
        }
        // The role is hidden at once. Pooling happens 3 seconds later in removeEnemy.
        Invalid(true);//角色消耗隐藏为无效
        Invoke("removeEnemy", 3f);
    }

     public virtual void removeEnemy()
    {
        // Cancels itself, so a second scheduled call cannot push the role into the pool twice.
        CancelInvoke("removeEnemy");
        Invalid();//角色消耗隐藏为无效
        if (M.BaseISingleton<RolePool>.IsValid())
        {
            // The role goes back into the pool only when a RolePool singleton exists.
            M.BaseISingleton<RolePool>.I.Push(this);
        }
        CleanEvent();
    }

    /// <summary>
    /// 闪现
    /// </summary>
    protected virtual IEnumerator DiedShine()
    {
        // Waits dtime, hides the shadow, then polls every frame until the current layer-0 state
        // reaches normalizedTime 1.
        yield return new WaitForSeconds(dtime);
        if (shadowTr)
        {
            shadowTr.gameObject.SetActive(false);
        }

        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        while (stateInfo.normalizedTime < 1f)
        {
            yield return null;
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
        // Turning the animator off freezes the last frame before the white fade and the death
        // effect.
        animator.enabled = false;
        yield return new WaitForSeconds(0.2f);
        //白化
        WhiteBody();
        Stars();
        fight.OnStarsEnd(this);
        yield return new WaitForSeconds(0.5f);
    }


    protected void Stars()
    {
        // Registers the effect prefab under the hash of its asset name, then creates it at this
        // role's transform through that same hash.
        string asseName = "fx_died";
        var prefab    = LoadManager.GetBundleAsset<GameObject>("fight/eff", asseName);
        BaseINetSingleton<EffectManager>.I.RegisterAssetPool(asseName.GetHashCode(), prefab);
        
        EffectController effect= EffManagers.Create2dEffect(asseName.GetHashCode(), transform);

        effect.SetParticleScale(Vector3.one, 1);
    }

    protected override void OnDestroy()
    {
        CleanEvent();
        CancelInvoke();
        StopAllCoroutines();
        // Both roletp objects are destroyed with the role when they exist.
        if (roletp != null)
            Destroy(roletp);
        if (roletp1 != null)
            Destroy(roletp1);
        base.OnDestroy();
    }

    /// <summary>
    /// 结算界面跑向按钮
    /// </summary>
    public void RunWin()
    {
        // Meant to run every frame. The role runs right until it is within 0.1 of _Position.x,
        // then switches to Win. It only ever moves right.
        if (IsRunWin)
        {
            SetStutus(NormalEnum.KeyCodeSkill.Run.ToString());
            if (_Position.x - gameObject.transform.position.x >= 0.1f)
                gameObject.transform.Translate(Vector3.right * (speedData *Time.deltaTime));
            else
                Win();
        }
    }

    //胜利
    public void Win()
    {
        if (!IsDie)
        {
            // Goes around SetStutus by crossfading directly and setting curretStuts to "win", so
            // the busy flags cannot block it.
            animator.CrossFade("win", 0, 0, 0);
            curretStuts = "win";
            TerminationProces();
            m_rigidbody2d.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// 自身爆炸
    /// </summary>
    public virtual void bomb()
    {

    }
    /// <summary>
    /// 结束进程 释放所有发起的进程
    /// </summary>
    public void TerminationProces()
    {
        // Cancels every pending Invoke on this role and resets the body colour.
        CancelInvoke();
        WhiteBody();
    }

    /// <summary>
    /// 初始化头顶血条
    /// </summary>
    public virtual void InitBlood()
    {
        //只有是敌人时替换血条
        string str = "roleblood";
        // Enemies use the "enenyblood" prefab. Everyone else uses "roleblood".
        if (_data.type == "enemy")
            str = "enenyblood";

        //先复用已经创建的头血条
        bloodTrack = GameInfo.GetBloodTrack(_data.type == "enemy");
        if (bloodTrack == null)
        {
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", str);
            GameObject blood = Instantiate(prefab);
            bloodTrack = blood.GetComponent<BloodTrack>();
            GameInfo._listBloodTrack.Add(bloodTrack);
        }
        // Bosses keep their own buffUIController. Other roles use the one on their blood bar.
        if (!_data.IsBoss)
            buffUIController = bloodTrack.buffUIController;
        bloodTrack.h = BloodHight;
        bloodTrack.RoleObject = gameObject;
        bloodTrack._base = this;
        bloodTrack.SetBlood(_data.hp, _data.maxHp);
        CheckBloodTerack();
        if ((GameInfo.fightSType.isChangePlay && _data.type == "Role") || IsMainRole)        
            addTipe();

    }

    /// <summary>
    /// The bar is shown only if none of these hold: the role is a boss, hidden, invalid, in a
    /// finished fight, not yet appeared after the fight started, or in its start animation.
    /// isActive overrides only the start-animation case.
    /// </summary>
    private void CheckBloodTerack(bool isActive = false)
    {
        bool state = true;
        if (_data != null && _data.IsBoss)
        {
            state = false;
        }
        else if (!_hideOrappear)
            state = false;
        else if (GameInfo.isFightEnd)
            state = false;
        else if (!_valid)
            state = false;
        else if (!afterAppearBefore && GameInfo.isStartFight)
            state = false;
        else if (curretStuts == startAnimationState && !isActive)
            state = false;
        if (bloodTrack != null && bloodTrack.gameObject != null)
            bloodTrack.SetEnabled2(state);

    }

    /// <summary>
    /// 临时对话
    /// </summary>
    void addTipe()
    {
    }

    /// <summary>
    /// 改变受击时UI效果
    /// </summary>
    /// <param name="hurt"></param>
    public virtual void SetUIBloodHurt(float hurt = 0, GameInfo.HurtType type= GameInfo.HurtType.Ordinary, bool boomRecover = false)
    {
        if (bloodTrack != null)
        {
            bloodTrack.SetBlood(_data.hp, _data.maxHp);
        }
        // getHrutHight is called before bodyPont.hight is read.
        getHrutHight();
        //是否按照BUFF在头顶显示，伤害数值呈现方式
        float height = Data.hpTopBar ? bodyPont.hight * 0.9f : bodyPont.hight - 0.5f;

        // The amount is cut down to a whole number for display: 12.9 shows as "12".
        GameInfo.ShowHurtNum(new HurtNumberVo(((long)hurt).ToString(), new Vector3(transform.position.x, height, m_transform.position.z), Data.roleType, type, boomRecover, bodyPont.hight));
    }


    public RoleBase GetpAarmBase()
    {
        if (pAarm)
        {
             return pAarm.GetComponent<RoleBase>();
        }       
        return null;
    }

    /// <summary>
    /// 设置隐藏与出现状态
    /// </summary>
    /// <param name="hideOrappear">true出现,false隐藏</param>
    public void SetHideAndAppear(bool hideOrappear, bool IsPause = true)
    {
        // The stored visibility is updated before the bar check, so the bar hides or shows with
        // the role.
        _hideOrappear = hideOrappear;
        CheckBloodTerack();
        // Pause follows visibility only when IsPause is set. SpecialBoss passes false so paused
        // logic is not changed.
        if (IsPause)
        {
            Pause = !hideOrappear;
        }
        // Advances the animator by one fixed step before the renderers and particles change.
        animator.Update(Time.fixedDeltaTime);
        Hide(hideOrappear);
        ForParticleSystem(hideOrappear);
        if (hideOrappear)
        {
            SetAnimationSpeed(1);
            if (!animator.enabled)
            {
                animator.enabled = true;
            }
        }
        else if (curretStuts == NormalEnum.KeyCodeSkill.Idle.ToString() || curretStuts == NormalEnum.KeyCodeSkill.Run.ToString())
        {
            animator.enabled = false;
        }
        else
        {
            SetAnimationSpeed(0);
        }

    }

    /// <summary>
    /// 特殊BOSS状态处理
    /// </summary>
    /// <param name="_role"></param>
    private void SpecialBoss(RoleBase _role, HurtVo _hurt)
    {
        // PharaohKing's Skill2 toggles capture. If ToAtkName is empty, the role is hidden and
        // pulled to the boss and ToAtkName is set. A later Skill2 hit releases the role when the
        // boss's IsStealthHurt is false.
        if (_role as PharaohKing)
        {
            PharaohKing pharaohKing = _role as PharaohKing;
            if (_hurt.name == NormalEnum.KeyCodeSkill.Skill2.ToString())
            {
                BuffBreakeSkillAndAttack();
                if (ToAtkName == "")
                {
                    if (pharaohKing.IsStealthHurt)
                    {
                        moveVelocity = Vector2.zero;
                        m_rigidbody2d.velocity = Vector2.zero;
                        SetHideAndAppear(false, false);
                        IsStealth = true;
                        pharaohKing.SetRolePosition(gameObject);
                        ToAtkName = "PharaohKing";
                    }
                }
                else
                {
                    if (!pharaohKing.IsStealthHurt)
                    {
                        SetHideAndAppear(true, false);
                        pharaohKing.SetRolePosition(gameObject);
                        IsStealth = false;
                        ToAtkName = "";
                    }
                }
            }
        }
        else if (_role as BlackDragon)
        {
            if (_hurt.name == NormalEnum.KeyCodeSkill.Attack2.ToString())
            {
                BuffBreakeSkillAndAttack();
                // BlackDragon's Attack2 sets IsvelocityZero for 0.7 seconds. VelocityZero clears
                // it after that.
                IsvelocityZero = true;
                Invoke("VelocityZero", 0.7f);
            }
        }
        else if (_role as Boss_Iron_Dragon)
        {
            if (_hurt.name == NormalEnum.KeyCodeSkill.Skill4.ToString())
            {
                moveVelocity = Vector2.zero;
                m_rigidbody2d.velocity = Vector2.zero;
                SetHideAndAppear(false, false);
                // Setting StealthDie while hidden makes OnDie play the Died state even during a
                // knockdown, if the following Hurt is fatal.
                StealthDie = true;
                Hurt(_hurt, _role);
            }
        }
    }

    private void VelocityZero()
    {
        IsvelocityZero = false;
        CancelInvoke("VelocityZero");
    }
    /// <summary>
    /// 红身
    /// </summary>
    /// <returns></returns>
    SpriteRenderer[] bodySprite { get { if (_bodySprite == null)_bodySprite = gameObject.GetComponentsInChildren<SpriteRenderer>(true); return _bodySprite; } }
    public virtual IEnumerator RedBody(int attackId = 0)
    {
        // After a 0.05 second delay the body stays red for 0.15 seconds, or 0.3 for enemies, then
        // returns to white. The Spine skeleton is tinted only while the role is visible.
        yield return new WaitForSeconds(0.05f);
        float ft = 0.15f;
        if (_data.type == "enemy")
            ft = 0.3f;
        for (int i = 0; i < bodySprite.Length; i++)
        {
            bodySprite[i].color = Color.red;
        }
        if (_skeletonAn != null && _hideOrappear)
            _skeletonAn.skeleton.SetColor(Color.red);
        yield return new WaitForSeconds(ft);
        for (int i = 0; i < bodySprite.Length; i++)
        {
            // Each sprite is null-checked on restore, in case children were destroyed during the
            // wait.
            if (bodySprite[i] != null)
            {
                bodySprite[i].color = new Color(1f, 1f, 1f, 1);
            }
        }
        if (_skeletonAn != null && _hideOrappear)
            _skeletonAn.skeleton.SetColor(new Color(1f, 1f, 1f, 1));
    }

    protected void WhiteBody(float a = 1)
    {
        _a = a;
        
        Color white; 
        if (_skeletonAn!=null)
        {
            white = _skeletonAn.skeleton.GetColor();
            // Every channel, alpha included, is set to a. So 1 is opaque white, and 0.5 is half
            // grey and half transparent. The value is kept in _a.
            white.a = white.r = white.b = white.g = a;
            _skeletonAn.skeleton.SetColor(white);
        }

        if (bodySprite != null)
        {
            for (int i = 0; i < bodySprite.Length; i++)
            {
                white = bodySprite[i].color;
                white.a = white.r = white.b = white.g = a;
                bodySprite[i].color = white;
            }
        }
    }

    /// <summary>
    /// 设置角色是否进行白化
    /// </summary>
    public void WhiteBodyTrue(float white = 1)
    {
        // The white material is loaded and cloned once, on the first call with a positive value.
        // All roles then share nothing through it.
        if (matWhite == null&& white >0)
        {
            matWhite = LoadManager.GetBundleAsset<Material>("materials/uidefaultwhite", "uidefaultwhite");
            matWhite = Instantiate(matWhite);
        }
        if (white > 0)
        {
            matWhite.SetFloat("White", white);
            matWhite.SetFloat("ImageColor", 0);
            SpriteRenderer main = gameObject.GetComponentInChildren<SpriteRenderer>(true);
            // The swap happens only if the first sprite does not already use the white material.
            // This keeps matDefault from being overwritten by the white material on later calls.
            if (main.material != matWhite)
            {
                matDefault = main.material;
                SpriteRenderer[] bodySprite = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
                if (bodySprite != null)
                {
                    for (int i = 0; i < bodySprite.Length; i++)
                    {
                        bodySprite[i].material = matWhite;
                    }
                }
            }
        }
        else if(matDefault!=null)
        { 
            SpriteRenderer[] bodySprite = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
            if (bodySprite != null)
            {
                for (int i = 0; i < bodySprite.Length; i++)
                {
                    bodySprite[i].material = matDefault;
                }
            }
        }
    }

    public void HurtShake(bool IsShake = false)
    {
        float time = 0.15f;
        if (_data.type == "enemy")
            time = 0.2f;
        // false plays the short push-back. true plays Shake for 0.15 seconds, or 0.2 for enemies.
        if (!IsShake)
        {
            HurtAttack5();
        }
        else
        {
            Shake(time);
        }
    }

    public void HitBack(float v)
    {
        IsHitBack = true;
        // The impulse is applied in the body's local space, so it follows the body's rotation.
        m_rigidbody2d.AddRelativeForce(new Vector2(v, 0), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 受击反弹
    /// </summary>
    private void HurtAttack5()
    {
        CancelInvoke("Attack5Repel");
        // Ticks every 0.015 seconds, starting at once. The old repeat is cancelled first, so hits
        // do not stack.
        InvokeRepeating("Attack5Repel", 0f, 0.015f);
        attack5Time = 0;
        IsShake = false;
    }
    private void Attack5Repel()
    {
        attack5Time++;
        // Only enemies away from the border move, 0.05 units per tick in HurtRepelDir.
        if (!IsBorder && _data.type == "enemy")//如果是敌人时不到边界
        {
            if (HurtRepelDir == "left")
            {
                m_transform.position = new Vector3(transform.position.x - 0.05f, m_transform.position.y, m_transform.position.z);
            }
            else
            {
                m_transform.position = new Vector3(transform.position.x + 0.05f, m_transform.position.y, m_transform.position.z);
            }
        }
        // Stops after 3 ticks, for a total push of 0.15 units.
        if (attack5Time >= 3)
        {
            CancelInvoke("Attack5Repel");
            attack5Time = 0;
        }
    }

}
