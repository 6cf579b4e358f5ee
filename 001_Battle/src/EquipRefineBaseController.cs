/*
 * Base for equip refine views that own a map from int keys to Vector3 positions, emptied and
 * released on destroy.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EquipRefineBaseController : UIViewController<User_equip>
{
   public Dictionary<int, Vector3> listEquipList;
	public virtual void OnDestroy()
	{
		if (listEquipList != null)
		{
			listEquipList.Clear();
		}
		listEquipList = null;
	}
}
