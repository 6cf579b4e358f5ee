/*
 * Base component for a passive effect attached to a role. InitPassive binds it to the role and its
 * PassiveVo and stores itself in the Vo's attack or to-attack slot depending on the type. Every
 * frame Update calls the overridable PassiveUpdate, which by default keeps this object on the
 * role's position and scale.
 */
using Battle;
using UnityEngine;
using DG.Tweening;

public class Passive:MonoBehaviour {

	public GameObject EffOjbect;
	public PassiveEffType pEType = PassiveEffType.Atk;
	public PassiveStatus passivestatus;
	public PassiveVo pVo;
	public RoleBase rb;
	protected float startTime;
	protected float EndTime;
	protected float CdTime;


	public virtual void InitPassive(RoleBase _rb,PassiveVo _pVo, PassiveEffType _type = PassiveEffType.Atk)
	{
		rb = _rb;
		pVo = _pVo;
		passivestatus = PassiveStatus.Start;
		pEType = _type;
		// Atk goes to atkEffClass; every other type goes to toAtkEffClass.
		if (_type == PassiveEffType.Atk)
		{
			pVo.atkEffClass = this;
		}
		else
		{
			pVo.toAtkEffClass = this;
		}
	}

    /// <summary>
    /// 持续时间用时间差判断
    /// </summary>
	public bool BoolTime(float time)
	{
		// True once at least time seconds of Time.fixedTime have passed since startTime.
		return (Time.fixedTime - startTime) >= time;
	}

	/// <summary>
	/// 特效跟随
	/// </summary>
	protected virtual void EffectFollowing()
	{
		
		base.transform.position = rb.transform.position;
        base.transform.localScale = rb.transform.localScale;
   }

	public virtual void PassiveUpdate()
	{
		EffectFollowing();
	}

	private void Update()
	{
		PassiveUpdate();
	}
}
