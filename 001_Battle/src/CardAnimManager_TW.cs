using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The card draw show of the _TW draw screens: drawn heroes (CardPlayVO_TW) or equipment, their
/// sounds, and Close, which stops the sounds and ends the show.
/// </summary>
public class CardAnimManager_TW : MonoBehaviour
{
	public static CardAnimManager_TW instance;
	public static List<int> listOld = new List<int>();

	public List<CardPlayVO_TW> heroList;
	public List<Base_equip> equipList;
	/// <summary>Only one hero comes out of the show.</summary>
	public bool isOnlyOne;
	private Action cbFunc;
	private readonly List<string> sounds = new List<string>();

	public static void setListOld()
	{
		listOld = DataPort.pet.GetAllUserPet().ConvertAll(p => p.pid);
	}

	public static void onShowHeroEff(List<CardPlayVO_TW> list, Action cbFunc = null, bool isOnlyOne = false)
	{
		CardAnimManager_TW manager = Open(cbFunc);
		manager.heroList = list;
		manager.isOnlyOne = isOnlyOne;
		if (CardAnimHeroEff_TW.instance != null)
		{
			CardAnimHeroEff_TW.instance.chouAgain(list, cbFunc, isOnlyOne);
		}
		else
		{
			GameObject show = Instantiate(UICache.GetPrefab("CardAnimHero_TW"));
			show.transform.SetParent(manager.transform, false);
			show.GetComponent<CardAnimHeroEff_TW>().setData(list, cbFunc, isOnlyOne);
		}
	}

	public static void onShowEquipEff(List<Base_equip> list, Action cbFunc = null)
	{
		CardAnimManager_TW manager = Open(cbFunc);
		manager.equipList = list;
	}

	static CardAnimManager_TW Open(Action cbFunc)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("CardAnimManager_TW");
			instance = go.AddComponent<CardAnimManager_TW>();
		}
		instance.cbFunc = cbFunc;
		return instance;
	}

	public void playSound(string soundName)
	{
		if (MasterAudio.SafeInstance == null)
		{
			return;
		}
		MasterAudio.PlaySound(soundName);
		if (!sounds.Contains(soundName))
		{
			sounds.Add(soundName);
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
			for (int i = 0; i < sounds.Count; i++)
			{
				MasterAudio.StopAllOfSound(sounds[i]);
			}
		}
		sounds.Clear();
		if (instance == this)
		{
			instance = null;
		}
		Destroy(gameObject);
	}
}
