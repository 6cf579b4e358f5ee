/*
 * Receives events placed on animation timelines and forwards them either to CardAnimHeroEff_TW or
 * to the sound player on CardAnimManager_TW. It keeps no state of its own, so the order of calls
 * is set by where the events sit in the clips.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

/// <summary>
/// 卡片動畫中的事件
/// </summary>
public class CardAnimEvent_TW : MonoBehaviour {

    [SerializeField]
    private CardAnimHeroEff_TW cev;
    [SerializeField]
    private CardAnimEquipEff cevEquip;
    private void Start()
    {
    }
    /// <summary>
    /// 時間軸事件：英雄出生動畫
    /// </summary>
    public void birthHeroEvent()
    {
        // The hero birth is started with a null argument.
        cev.birthHero(null);        
    }

    public void birthHeroEvent_TwoHero()
    {
        cev.birthHeroTwoHero();
    }

    public void playBirthHeroSound2()
    {
        CardAnimManager_TW.instance.playSound("ChouCardKnockDoor2");
    }

    /// <summary>
    /// Makes the same call as birthHeroEvent_TwoHero, so a second clip event can trigger another
    /// birth.
    /// </summary>
    public void birthHeroEvent_TwoHeroB()
    {
        cev.birthHeroTwoHero();
    }

    /// <summary>
    /// 時間軸事件：卡片翻面展示
    /// </summary>
    public void showCardEvent()
    {
        // The card is revealed before the hero leaves the stand.
        cev.showCard();
        cev.heroGo();
    }

    public void HideHeroA()
    {
        cev.heroGo();
    }

    /// <summary>
    /// 時間軸事件：秀出 背景光圈
    /// </summary>
    public void showQualityEff()
    {
        cev.showQualityEff();
    }
    /// <summary>
    /// 時間軸事件：隱藏按鈕
    /// </summary>
    public void hideBtnEvent()
    {
        cev.hideBtn();
    }

    /// <summary>
    /// 時間軸事件：Hero待機動畫
    /// </summary>
    public void heroIdleEvent()
    {
        cev.heroIdle();
    }

    public void sound_KnowDoor()
    {
        CardAnimManager_TW.instance.playSound("ChouCardKnockDoor");
    }
    public void sound_CardShow()
    {
        // Stops everything on the "card" bus first, so earlier knock sounds do not overlap the
        // reveal sound.
        MasterAudio.StopBus("card");
        CardAnimManager_TW.instance.playSound("ChouCardShow");
    }
}
