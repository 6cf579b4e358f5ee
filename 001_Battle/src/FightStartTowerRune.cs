/*
 * Configures a TowerRune fight start that owns a spawned FightTypeTowerRune object. Each fightData
 * assignment is also passed to that object, and Destroy removes the object before base cleanup.
 */
using System;
using UnityEngine;
public class FightStartTowerRune : FightStartCommon
{
	public FightTypeTowerRune typeData;
	public FightStartTowerRune()
	{
		config.SetData(FightStartTypeEnum.TowerRune);
		GameObject ob = new GameObject("FightTypeTowerRune");
		typeData = ob.AddComponent<FightTypeTowerRune>();
	}
	public override global::Base_fight fightData
	{
		get
		{
			return base.fightData;
		}

		set
		{
			base.fightData = value;
			typeData.OnSetFightData(value);
		}
	}
	public override void Destroy()
	{
		UnityEngine.Object.Destroy(typeData.gameObject);
		base.Destroy();
	}
	public FightStartTypeEnum type
	{
		get
		{
			return FightStartTypeEnum.TowerRune;
		}
	}
}
