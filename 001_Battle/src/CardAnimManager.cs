using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Shows what a card draw gave (heroes or equipment) and plays its sounds; Close ends the show,
/// stops the looping sounds and runs the close callback. setListOld remembers the heroes owned
/// before the draw, so the show can tell the new ones.
/// </summary>
public class CardAnimManager : MonoBehaviour
{
	public static CardAnimManager instance;
	/// <summary>Ids of the heroes owned before the draw.</summary>
	public static List<int> listOld = new List<int>();

	public List<User_pet> heroList;
	public List<Base_equip> equipList;
	public bool gachaFlag;
	private bool isSaveList = true;
	private Action cbFunc;
	private Action callBackClose;
	private readonly List<string> loopSounds = new List<string>();

	public static void setListOld()
	{
		listOld = DataPort.pet.GetAllUserPet().ConvertAll(p => p.pid);
	}

	/// <summary>True for a hero the player did not own before the draw.</summary>
	public static bool isNew(User_pet pet)
	{
		return pet != null && !listOld.Contains(pet.pid);
	}

	/// <summary>
	/// Shows drawn heroes; cbFunc draws again, callBackClose runs on Close, and isSaveList keeps
	/// them as owned afterwards.
	/// </summary>
	public static void onShowHeroEff(List<User_pet> list, Action cbFunc = null, bool gachaFlag = false, Action callBackClose = null, bool isSaveList = true)
	{
		CardAnimManager manager = Open(cbFunc, callBackClose);
		manager.heroList = list;
		manager.gachaFlag = gachaFlag;
		manager.isSaveList = isSaveList;
		if (CardAnimHeroEff.instance != null)
		{
			CardAnimHeroEff.instance.chouAgain(list, cbFunc);
		}
		else
		{
			manager.LoadShow("CardAnimHero").GetComponent<CardAnimHeroEff>().setData(list, cbFunc);
		}
	}

	/// <summary>Shows drawn equipment; an equipment show already open draws again in place.</summary>
	public static void onShowEquipEff(List<Base_equip> list, Action cbFunc = null)
	{
		CardAnimManager manager = Open(cbFunc, null);
		manager.equipList = list;
		if (CardAnimEquipEff.instance == null || !CardAnimEquipEff.instance.chouAgain(list, cbFunc))
		{
			manager.LoadShow("CardAnimEquip").GetComponent<CardAnimEquipEff>().setData(list, cbFunc);
		}
	}

	/// <summary>The show's prefab (UI bundle) under the manager, so Close ends it.</summary>
	GameObject LoadShow(string showName)
	{
		GameObject show = Instantiate(UICache.GetPrefab(showName));
		show.transform.SetParent(transform, false);
		return show;
	}

	static CardAnimManager Open(Action cbFunc, Action callBackClose)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("CardAnimManager");
			instance = go.AddComponent<CardAnimManager>();
		}
		instance.cbFunc = cbFunc;
		instance.callBackClose = callBackClose;
		return instance;
	}

	public void playSound(string soundName, bool isLoop)
	{
		if (MasterAudio.SafeInstance == null)
		{
			return;
		}
		MasterAudio.PlaySound(soundName);
		if (isLoop && !loopSounds.Contains(soundName))
		{
			loopSounds.Add(soundName);
		}
	}

	/// <summary>Draws again with the callback given to the show.</summary>
	public void Again()
	{
		if (cbFunc != null)
		{
			cbFunc();
		}
	}

	public void Close()
	{
		if (MasterAudio.SafeInstance != null)
		{
			for (int i = 0; i < loopSounds.Count; i++)
			{
				MasterAudio.StopAllOfSound(loopSounds[i]);
			}
		}
		loopSounds.Clear();
		if (isSaveList)
		{
			setListOld();
		}
		Action close = callBackClose;
		callBackClose = null;
		if (instance == this)
		{
			instance = null;
		}
		Destroy(gameObject);
		if (close != null)
		{
			close();
		}
	}
}
