using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 城镇中展示过的宠物模型预制件, 战斗期间保留引用, 回城不用重新载入.
/// A prefab stays while it was shown in one of the last 3 fights (see Prepare).
/// </summary>
public static class RolePreb
{
	static Prepare prepare = new Prepare(3);

	/// <summary>
	/// Keeps the "town/person" prefab of a pet whose model was just made.
	/// </summary>
	public static void AddPet(User_pet pet)
	{
		string loadId = pet.IsRole() ? pet.BasePet.urlSwf : pet.BasePet.urlSwf + "_" + pet.BGrow.GetPhaseUI;
		GameObject prefab = LoadManager.GetBundleAsset<GameObject>("town/person", loadId);
		if (prefab != null)
		{
			prepare.JudgeAddUpdate(loadId, prefab);
		}
	}

	public static void StartFight()
	{
		prepare.OnceStart();
	}

	/// <summary>
	/// Prefabs unused for too many fights are let go.
	/// </summary>
	public static void EndFight()
	{
		prepare.OnceEnd();
	}
}
