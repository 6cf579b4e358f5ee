using System.Collections.Generic;
using M.Effect;
using UnityEngine;

/// <summary>
/// 战斗前预载角色攻击特效, 使战斗中第一次出招不卡.
/// The effect prefabs of a role are read from the attack states of its animator
/// (EffManagers.GetEffInAnimator over the states set by EffManagers.SetAtkState), registered with
/// EffectManager and pre-instantiated one per frame. The load UI may close once the queue is empty.
/// </summary>
public class RoleEffPreb : M.BaseISingleton<RoleEffPreb>
{
	/// <summary>
	/// Effect prefabs of each role, by RoleStartData key.
	/// </summary>
	Dictionary<string, List<GameObject>> roleEffs = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Prefabs waiting to be pre-instantiated.
	/// </summary>
	Queue<GameObject> waitPre = new Queue<GameObject>();

	/// <summary>
	/// Set by the battle once the load UI has closed.
	/// </summary>
	[HideInInspector]
	public bool endLoadUI;

	public bool canEndLoadUI
	{
		get { return waitPre.Count == 0; }
	}

	/// <summary>
	/// Called once the game data is downloaded: the instance is kept for the whole session.
	/// </summary>
	public void GetRolePreb()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// A starting role, taken out of the pool and shown, gives the effects of its attack states.
	/// </summary>
	public void RoleBasePrepare(RoleStartData data, RoleBase role)
	{
		if (role == null || role.animator == null || roleEffs.ContainsKey(data.key))
		{
			return;
		}
		roleEffs[data.key] = EffManagers.GetEffInAnimator(role.animator, EffManagers.GetAtkState(data.abKey));
	}

	/// <summary>
	/// Queues the effects of a starting role.
	/// </summary>
	public void GetRolePreb(RoleStartData data)
	{
		List<GameObject> effs;
		if (roleEffs.TryGetValue(data.key, out effs))
		{
			Add(effs);
		}
	}

	/// <summary>
	/// A role that appears during the fight queues its effects at once.
	/// </summary>
	public void GetRolePreb(RoleBase role)
	{
		if (role == null || role.animator == null || role.Data == null)
		{
			return;
		}
		string key = RoleStartData.GetKey(role.Data.assetBundle, role.Data.name);
		List<GameObject> effs;
		if (!roleEffs.TryGetValue(key, out effs))
		{
			effs = EffManagers.GetEffInAnimator(role.animator, EffManagers.GetAtkState(role.Data.name));
			roleEffs[key] = effs;
		}
		Add(effs);
	}

	void Add(List<GameObject> effs)
	{
		for (int i = 0, max = effs.Count; i < max; i++)
		{
			if (effs[i] != null && !waitPre.Contains(effs[i]))
			{
				waitPre.Enqueue(effs[i]);
			}
		}
	}

	/// <summary>
	/// One prefab a frame: registered under its hash id, kept by EffectManager's fight count and
	/// instantiated once into its pool.
	/// </summary>
	void Update()
	{
		if (waitPre.Count == 0)
		{
			return;
		}
		GameObject prefab = waitPre.Dequeue();
		if (prefab == null || !EffectManager.IsValid())
		{
			return;
		}
		int id = prefab.GetHashCode();
		EffectManager.I.RegisterAssetPool(id, prefab);
		EffectManager.I.UpdateEffPre(id.ToString());
		EffectManager.I.PreLoad(new int[] { id }, 1);
	}

	public void StartFight()
	{
		endLoadUI = false;
		waitPre.Clear();
	}

	public void EndFight()
	{
		waitPre.Clear();
		roleEffs.Clear();
	}
}
