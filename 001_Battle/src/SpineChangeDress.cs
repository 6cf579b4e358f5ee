/*
 * Dresses a Spine skeleton in up to four parts, numbered 1 to 4, over a base skin. dressDCache
 * maps each part to a dress bundle name, and an empty string means the part is undressed.
 * changeDress loads the bundles for dressed parts and stores their data assets; changeBody then
 * walks every slot and, by the part number in its name, either attaches the dress image or resets
 * the slot. Awake must run before any other call, since it fetches the renderer and seeds all four
 * cache keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine.Unity;
using LitJson;

/// <summary>
/// 换装Spine动画控制器
/// </summary>
public class SpineChangeDress : MonoBehaviour
{
	#region 数据区
	/// <summary>
	/// Each source holds the data asset loaded for the same-numbered part, or null when that part
	/// is undressed.
	/// </summary>
	[HideInInspector]
	public SkeletonDataAsset skeletonDataSource1;
	[HideInInspector]
	public SkeletonDataAsset skeletonDataSource2;
	[HideInInspector]
	public SkeletonDataAsset skeletonDataSource3;
	[HideInInspector]
	public SkeletonDataAsset skeletonDataSource4;
	private SkeletonRenderer skeletonRenderer;

	/// <summary>
	/// 默认名
	/// </summary>
	private const string defaultStr = "default";

	/// <summary>
	/// 之前Url
	/// </summary>
	private string urlBefore = defaultStr;

	/// <summary>
	/// 默认Url前缀
	/// </summary>
	private string assetStr = "Dress_SkeletonData";

	/// <summary>
	/// 初始装扮的skin/url
	/// </summary>
	private string initEquipUrl = string.Empty;
	/// <summary>
	/// 装扮缓存
	/// </summary>
	private Dictionary<int, string> dressDCache = new Dictionary<int, string>();
	#endregion

	#region 函数区
	/// <summary>
	/// 初始装扮的skin/url
	/// </summary>
	public string InitEquipUrl{
		get{
			return initEquipUrl;
		}
		// Setting this also applies the skin to the live skeleton, so it needs the renderer
		// fetched in Awake.
		set{
			initEquipUrl = value;
			//设定初始装扮，必须设为setuppose，否则自动读取为上次播放动作的最后一帧
			skeletonRenderer.skeleton.SetSkin(initEquipUrl);
			skeletonRenderer.skeleton.SetSlotsToSetupPose();
		}
	}

	private void Awake ()
	{
		skeletonRenderer = GetComponent<SkeletonRenderer>();
		clearDressCache();
	}
	/// <summary>
	/// 添加宠物装扮
	/// </summary>
	/// <param name="dressD"></param>
	public void changeDress(Dictionary<int, string> dressD = null)
	{
		// The passed dictionary replaces the cache by reference and must hold keys 1 to 4, or the
		// lookups below throw. Later changeDressFight calls write into that same dictionary.
		if(dressD != null) dressDCache = dressD;
		List<string> adressList = new List<string>();
		if(dressDCache[1] != string.Empty) adressList.Add("spine/dress/" + dressDCache[1]);
		if(dressDCache[2] != string.Empty) adressList.Add("spine/dress/" + dressDCache[2]);
		if(dressDCache[3] != string.Empty) adressList.Add("spine/dress/" + dressDCache[3]);
		if(dressDCache[4] != string.Empty) adressList.Add("spine/dress/" + dressDCache[4]);

		// With nothing dressed, no bundle is loaded and the base skin is shown.
		if(dressDCache[1] == string.Empty && dressDCache[2] == string.Empty && dressDCache[3] == string.Empty && dressDCache[4] == string.Empty)
		{
			//设定初始装扮，必须设为setuppose，否则自动读取为上次播放动作的最后一帧
			skeletonRenderer.skeleton.SetSkin(initEquipUrl);
			skeletonRenderer.skeleton.SetSlotsToSetupPose();
			return;
		}
		// Loading is asynchronous, and the callback reads dressDCache as it is when it fires, not
		// as it was here.
		AppLoad.LoadAsset(adressList.ToArray(), "spineDress", delegate () {
			// Empty slots have their source set to null, so changeBody puts those slots back to
			// setup pose instead of using data from an older dress.
			if(dressDCache[1] != string.Empty) skeletonDataSource1 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[1], assetStr);
			else skeletonDataSource1 = null;
			if(dressDCache[2] != string.Empty) skeletonDataSource2 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[2], assetStr);
			else skeletonDataSource2 = null;
			if(dressDCache[3] != string.Empty) skeletonDataSource3 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[3], assetStr);
			else skeletonDataSource3 = null;
			if(dressDCache[4] != string.Empty) skeletonDataSource4 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[4], assetStr);
			else skeletonDataSource4 = null;
			changeBody();
		});
	}
	/// <summary>
	/// 还原所有装扮
	/// </summary>
	public void revertDressAll()
	{
		//设定初始装扮，必须设为setuppose，否则自动读取为上次播放动作的最后一帧
		skeletonRenderer.skeleton.SetSkin(initEquipUrl);
		skeletonRenderer.skeleton.SetSlotsToSetupPose();
	}
	/// <summary>
	/// 清空装扮缓存
	/// </summary>
	private void clearDressCache()
	{
		dressDCache[1] = string.Empty;
		dressDCache[2] = string.Empty;
		dressDCache[3] = string.Empty;
		dressDCache[4] = string.Empty;
	}
	/// <summary>
	/// 更换角色
	/// </summary>
	private void changeBody()
	{
		int count = skeletonRenderer.skeleton.Slots.Count;	//取得节点个数
		string slotName = string.Empty;
		// Dressed parts take attachments from a skin named by urlBefore, which starts as
		// "default", while undressed parts use the base skin name.
		string urlD1 = urlBefore;
		string urlD2 = urlBefore;
		string urlD3 = urlBefore;
		string urlD4 = urlBefore;
		if(dressDCache[1] == string.Empty) urlD1 = initEquipUrl;
		if(dressDCache[2] == string.Empty) urlD2 = initEquipUrl;
		if(dressDCache[3] == string.Empty) urlD3 = initEquipUrl;
		if(dressDCache[4] == string.Empty) urlD4 = initEquipUrl;
		for(int i=0;i<count;i++)
		{
			slotName = skeletonRenderer.skeleton.Slots.Items[i].Data.Name;
			// Slots are matched by the first suffix found, in the order _1, _2, _3, and any other
			// slot counts as part 4. For example, "hat_3" is part 3, "body" is part 4, and
			// "arm_12" matches part 1.
			if(slotName.IndexOf("_1")!=-1)
			{
				// A dressed part whose data asset did not load is skipped, so its slot keeps its
				// current attachment.
				if(skeletonDataSource1 != null || dressDCache[1] == string.Empty) AttachmentBody(urlD1, slotName, dressDCache[1], skeletonDataSource1);
				
			}else if(slotName.IndexOf("_2")!=-1)
			{
				if(skeletonDataSource2 != null || dressDCache[2] == string.Empty) AttachmentBody(urlD2, slotName, dressDCache[2], skeletonDataSource2);
				
			}else if(slotName.IndexOf("_3")!=-1)
			{
				if(skeletonDataSource3 != null || dressDCache[3] == string.Empty) AttachmentBody(urlD3, slotName, dressDCache[3], skeletonDataSource3);
			}else{
				if(skeletonDataSource4 != null || dressDCache[4] == string.Empty) AttachmentBody(urlD4, slotName, dressDCache[4], skeletonDataSource4);
			}
		}
	}

	/// <summary>
	/// 进行皮肤绑定更换
	/// </summary>
	/// <param name="urlDress">装扮Url</param>
	/// <param name="slotName">节点名称</param>
	/// <param name="dressDCache">实际播放装扮格子缓存</param>
	private void AttachmentBody(string urlDress, string slotName, string dressDCache, SkeletonDataAsset _skeletonDataSource)
	{
		// For example, urlDress "default" and slot "hat_3" look up "default/hat_3/hat_3" in the
		// part's data asset. An empty dressDCache resets the slot and ignores the other arguments.
		if(dressDCache != string.Empty){
			string name = urlDress + "/" + slotName + "/" + slotName;
			skeletonRenderer.skeleton.FindSlot(slotName).Attachment = Spine.Unity.SpineAttachment.GetAttachment(name, _skeletonDataSource);
		}
		else{
			skeletonRenderer.skeleton.FindSlot(slotName).SetToSetupPose();
		}
	}
	/// <summary>
	/// 进行部位单独还原
	/// </summary>
	/// <param name="_part"></param>
	public void RevertDressOne(int _part)
	{
		int count = skeletonRenderer.skeleton.Slots.Count;	//取得节点个数
		// Every slot whose name contains "_" plus the part number goes back to setup pose.
		// dressDCache is left unchanged, so the next changeDress re-applies that part.
		string slotPartName = "_" + _part;
		string slotName = string.Empty;
		for(int i=0;i<count;i++)
		{
			slotName = skeletonRenderer.skeleton.Slots.Items[i].Data.Name;
			if(slotName.IndexOf(slotPartName)!=-1)
			{
				AttachmentBody(string.Empty, slotName, string.Empty, skeletonDataSource1);
			}
		}
	}

	/// <summary>
	/// 进行战斗中宠物换装
	/// </summary>
	/// <param name="_userPet">宠物信息</param>
	public void changeDressFight(User_pet _userPet)
	{
		// Phases above 1 switch the base skin; for example, phase 3 with urlSwf "p" gives "p_3".
		// Phase 1 or less leaves the base skin unchanged.
		if(_userPet.BGrow.GetPhaseUI > 1)
		{
			InitEquipUrl = _userPet.BasePet.urlSwf + "_" + _userPet.BGrow.GetPhaseUI;
		}

		int _len = 0;
		if(_userPet.UserDresses != null) _len = _userPet.UserDresses.Count;
		// Parts not listed in the pet's dresses keep whatever the cache already held.
		for(int i=0; i<_len; i++)
		{
			dressDCache[_userPet.UserDresses[i].BaseDress.part] = _userPet.UserDresses[i].BaseDress.urlSwf;
		}
		// With no argument, changeDress works from the cache that was just filled.
		changeDress();
	}
	#endregion
}
