/*
 * Shows the battle victory result. Reset initialises from the result data, stops music playlists,
 * plays the win clip and opens the star view, lighting one star per passed mission. Update then
 * polls the active animator each frame and moves to a hold state once playback reaches the point
 * that matches the earned star count.
 */
using DarkTonic.MasterAudio;
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;

// 胜利显示
public class FRTipWin : FRTip
{
	[SerializeField]
	private Animator victory;
	[SerializeField]
	private Animator star;
	[SerializeField]
	private AudioClip acWin;
	
	[SerializeField]
	private SpriteRenderer[ ] starArr;
	
	private const int StarFrameTotal = 40;
	private const int StarFrame1 = 26;
	private const int StarFrame2 = 31;
	
	enum WinAnimatorState
	{
		Null ,
		ViewVictory ,
		HoldVictory ,
		ViewStar ,
		HoldStar
	}
    /// <summary>
    /// Update polls only in the two View states, so entering a Hold state ends the polling.
    /// </summary>
    WinAnimatorState anState = WinAnimatorState.Null;
	
	void Awake()
	{
		star.gameObject.SetActive(false);
		victory.gameObject.SetActive(false);
	}
    
    void ViewVictory()
	{
		anState = WinAnimatorState.ViewVictory;
		victory.gameObject.SetActive(true);
	}
	void HoldVictory()
	{
		anState = WinAnimatorState.HoldVictory;	
	}
	
	
	
	void ViewStar()
	{
		anState = WinAnimatorState.ViewStar;
		victory.gameObject.SetActive(false);
		star.gameObject.SetActive(true);
		for(int i = 0,count = FightMission.listData.Count;i < count;i++)
		{
			bool light = FightMission.listData[i].isPass;
			// A mission not passed this fight still lights its star if the earlier pass record
			// marks it, and the Count check keeps a shorter record from being read past its end.
			if(GameInfo.fightSType.fightStartType.lastPassMission.Count > i && light == false)
			{
				light = GameInfo.fightSType.fightStartType.lastPassMission[i];
			}
			starArr[i].gameObject.SetActive(light);
		}
	}
	
	void HoldStar()
	{
		anState = WinAnimatorState.HoldStar;
	}
	
	void Update()
	{
		switch(anState)
		{
		case WinAnimatorState.ViewVictory:
			AnimatorStateInfo state = victory.GetCurrentAnimatorStateInfo(0);
			if(state.normalizedTime >= 1)
			{
				HoldVictory();
			}
			break;
		case WinAnimatorState.ViewStar:
			AnimatorStateInfo stateStar = star.GetCurrentAnimatorStateInfo(0);
			// Each cut-off is the frame out of 40 where the last earned star appears: 1 star stops
			// at 26/40 = 0.65, 2 stars at 31/40 = 0.775, and 3 or more at full playback.
			if(((vo.star == 1 && stateStar.normalizedTime >= StarFrame1/(float)StarFrameTotal)
				|| (vo.star == 2 && stateStar.normalizedTime >= StarFrame2/(float)StarFrameTotal)
				|| (vo.star >= 3 && stateStar.normalizedTime >= StarFrameTotal/(float)StarFrameTotal)))
			{
				HoldStar();
			}
			break;
		}
	}
	
	public override void Reset (FightEndVo _vo)
	{
		Init(_vo);
		MasterAudio.StopAllPlaylists();
		BaseINetSingleton<SoundManager>.I.PlayKeySound2D(acWin);
		ViewStar();
	}
    
	
}
