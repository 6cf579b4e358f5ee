/*
 * Drives a battle role's root motion and holds a few combat helpers. When ApplyRootMotion is on,
 * ProcessApplyRootMotion attaches a RoleBaseOnAnimatorMove to the animator's object, and that
 * component's OnAnimatorMove calls IOnAnimatorMove. IOnAnimatorMove rescales the animator's delta,
 * keeps it above the raycast ground point and moves the transform itself. Turning the flag off
 * destroys the relay, and the next animator move switches Unity's root motion off.
 */
using Battle;
using Battle.Effect;
using Battle.SMBehaviour.Common;
using System.Collections.Generic;
using UnityEngine;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
  public struct OriginalInfo
  {
    public GameObject hurtTrigger;
    public GameObject bodyTrigger;
    public Animator animator;
    public Transform shadowTr;
    public Vector3 shadowScale;
    public float mass;
    public Vector3 scale;
  }

  /// <summary>
  /// Caches the animator's local scale on the first call, while the cache is still zero, and
  /// divides each frame's delta by it so model scale does not magnify motion. For example, a scale
  /// of 2 and a delta x of 0.4 give 0.2 before the x factor is applied.
  /// </summary>
  public virtual void IOnAnimatorMove()
  {
    if (_animatorScale == Vector3.zero)
    {
      _animatorScale = animator.transform.localScale;
    }
    if (ApplyRootMotion)
    {
      if (this.animator != null)
      {
        if (!this.animator.applyRootMotion)
          this.animator.applyRootMotion = true;
        Vector3 deltaPosition = this.animator.deltaPosition;
        deltaPosition.x /= this._animatorScale.x;
        deltaPosition.y /= this._animatorScale.y;
        deltaPosition.z /= this._animatorScale.z;
        deltaPosition.x *= this.AnimatorDeltaPositionScale.x;
        this.ApplyRayCastHitGroundInfo();
        // If the step would end below the first ground hit, y is reset so the body lands on that
        // hit point, measured from the rigidbody's position.
        if (this.raycastHitGroundInfo.Length > 0 && this.m_transform.position.y + deltaPosition.y < this.raycastHitGroundInfo[0].point.y)
          deltaPosition.y = this.raycastHitGroundInfo[0].point.y - this.m_rigidbody2d.position.y;
        // On the ground, any downward step cancels the whole delta, horizontal part included. In
        // the air, only y gets the extra y factor.
        if (this.isInGround)
        {
          if (deltaPosition.y < 0.0)
            deltaPosition = Vector3.zero;
        }
        else
          deltaPosition.y *= this.AnimatorDeltaPositionScale.y;
        this.m_transform.position += deltaPosition;
        this.m_transform.rotation *= this.animator.deltaRotation;
      }
    }
    else
    {
      if (!this.animator.applyRootMotion)
        return;
      this.animator.applyRootMotion = false;
    }
  }

  public void ProcessApplyRootMotion()
  {
    if (ApplyRootMotion)
    {
      // Adds the relay only once, and only when an animator exists.
      if (!(this.roleBaseOnAnimatorMove == null) || !(this.animator != null))
        return;
      this.roleBaseOnAnimatorMove = this.animator.gameObject.AddComponent<RoleBaseOnAnimatorMove>();
      // When the animator sits on a child object, its local pose is reset so root motion starts
      // from the role's own origin.
      if (!(this.animator.gameObject != this.gameObject))
        return;
      this.animator.transform.localPosition = Vector3.zero;
      this.animator.transform.localRotation = Quaternion.identity;
    }
    else
    {
      if (!(this.roleBaseOnAnimatorMove != null))
        return;
      UnityEngine.Object.DestroyImmediate(this.roleBaseOnAnimatorMove);
      this.roleBaseOnAnimatorMove = null;
    }
  }

  public override void PredictEnter(PredictEffect predict)
  {
    base.PredictEnter(predict);
  }

  public override void PredictUpdate(PredictEffect predict)
  {
    base.PredictUpdate(predict);
  }

  public override void PredictExit(PredictEffect predict)
  {
    base.PredictExit(predict);
  }

  public virtual List<RoleBase> GetViewOpposition() => this.GetViewOpposition(this.viewDis);

  public virtual List<RoleBase> GetViewOpposition(float viewDis)
  {
    List<RoleBase> roleBaseList = new List<RoleBase>();
    // Enemies look at the self side's roles, and players and friends look at the opponent side;
    // any other tag yields an empty list. Distance is measured in 2D, ignoring z, and a new list
    // is built on each call.
    if (this.m_tag == "Enemy")
    {
      for (int index = 0; index < GameInfo.SelfSideStageObjects.RoleList.Count; ++index)
      {
        if (Vector2.Distance(this.m_transform.position, GameInfo.SelfSideStageObjects.RoleList[index].gameObject.transform.position) <= viewDis)
          roleBaseList.Add(GameInfo.SelfSideStageObjects.RoleList[index]);
      }
    }
    else if (this.m_tag == "Player" || this.m_tag == "Friend")
    {
      for (int index = 0; index < GameInfo.OpponentStageObjects.RoleList.Count; ++index)
      {
        if (Vector2.Distance(this.m_transform.position, GameInfo.OpponentStageObjects.RoleList[index].gameObject.transform.position) <= viewDis)
          roleBaseList.Add(GameInfo.OpponentStageObjects.RoleList[index]);
      }
    }
    return roleBaseList;
  }

  public void ChangeSkillMaxCd()
  {
    float cdPercentage = this.m_buffController.CDPercentage;
    float cdAdd = this.m_buffController.CDAdd;
    // Only entries that count as skills change cooldown, and a skill carrying any buff whose base
    // type is 29 keeps its cooldown untouched.
    foreach (KeyValuePair<string, SkillData> skill in this.Data.skills)
    {
      if (GameInfo.IsSkill(skill.Value.state))
      {
        bool flag = false;
        foreach (User_skill_buff userSkillBuff in skill.Value.us.UserSkillBuffs)
        {
          if (userSkillBuff.BaseSkillBuff.type == 29)
          {
            flag = true;
            break;
          }
        }
        if (!flag)
          skill.Value.AddCd(cdPercentage, cdAdd);
      }
    }
  }

  public override void IStateCameraCreate(StateTestCamera data)
  {
    // Null clears the zoom data. Otherwise the existing object is reused and overwritten, and it
    // is created once with this role's hash code.
    if (data == null)
    {
      this.skillZoomVo = null;
    }
    else
    {
      if (this.skillZoomVo == null)
        this.skillZoomVo = new SkillZoomVo(this.GetHashCode());
      this.skillZoomVo.cameraSize = data.cameraSize;
      this.skillZoomVo.isAdd = data.isAdd;
      this.skillZoomVo.timeEndHold = data.timeEndHold;
      this.skillZoomVo.timeStartHold = data.timeStartHold;
      this.skillZoomVo.timeStartZoom = data.timeStartZoom;
    }
  }

  private void ShowState()
  {
    string msg1 = this.name + "\n";
    string msg2 = msg1 + "curAiCvo:" + (this.curAiCvo != null ? this.curAiCvo.type.ToString() : "null") + "\n" + "pAarm:" + (this.pAarm ? this.pAarm.name : "null") + "\n";
    string str1 = msg2 + "curFindType:" + (this.findAtkArm ? this.findAtkArm.curFindType.ToString() : "null") + "\n";
    if (this.leader)
      str1 = str1 + this.leader.Log(false) + "\n";
    string str2 = str1 + Language.Get(44052, null, '#') + "atk:" + this.Data.propertyOrg.attack + "\n" + "pDef:" + this.Data.propertyOrg.pDef + "\n" + "mDef:" + this.Data.propertyOrg.mDef + "\n" + "hp:" + this.Data.propertyOrg.hp + "\n" + Language.Get(44053, null, '#') + this.maxHitRecover + "\n" + Language.Get(44054, null, '#');
    Debug.LogWarning(str2 + "atk:" + this.Data.property.attack + "\n" + "pDef:" + this.Data.property.pDef + "\n" + "mDef:" + this.Data.property.mDef + "\n" + "hp:" + this.Data.property.hp + "\n" + Language.Get(44055, null, '#') + this.maxHitRecover + "\n");
  }

  public void P_Eff_Buff()
  {
    // The component is added once but initialised again on every call.
    if (this.psb == null)
      this.psb = this.gameObject.AddComponent<PassiveSeffBuff>();
    if (!this.psb)
      return;
    this.psb.init(this);
  }

  public void FightDeath()
  {
    // Hp is zeroed before HpZero runs, and the fight judges death last.
    this.Data.hp = 0.0f;
    this.HpZero(false);
    this.fight.JudgeDeath(this);
  }

  public float ShieldBlood => this.shieldBlood;

  /// <summary>
  /// Sets the shield to a share of max hp: a maxHp of 1000 and an f of 0.2 give 200, and the
  /// default of 0 removes it.
  /// </summary>
  public virtual void addShild(float f = 0.0f) => this.shieldBlood = this.Data.maxHp * f;

  /// <summary>
  /// Returns what the shield would hold after a hit of _h without changing it: 200 against 250
  /// gives -50, and no shield gives 0.
  /// </summary>
  private float hurtShield(float _h)
  {
    float shild = 0.0f;
    if (this.shieldBlood > 0.0)
      shild = this.shieldBlood - _h;
    return shild;
  }

  GameObject IAIRole.gameObject => this.gameObject;
}
