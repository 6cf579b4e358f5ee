using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// The draw show of the _TW draw screens (CardAnimManager_TW.onShowHeroEff). The timeline's events
/// (CardAnimEvent_TW) bring the best drawn hero out, and with two rewards the second hero too
/// unless only one comes out; the card turns to the two rewards (CardOneHero2D_TW) or the list of a
/// ten draw (CardTenHero2D_TW); the show ends with the buttons: again draws once more, back closes
/// the show. Skip jumps to the end.
/// </summary>
public class CardAnimHeroEff_TW : MonoBehaviour {

    [SerializeField]
    private GameObject btns;
    [SerializeField]
    private Button btn_again;
    [SerializeField]
    private Button btn_skip;
    [SerializeField]
    private CardOneHero2D_TW cardTwo;
    [SerializeField]
    private CardTenHero2D_TW cardTen;
    [SerializeField]
    private Transform standPoint;
    [SerializeField]
    private Transform standPointTwo;
    public static CardAnimHeroEff_TW instance;
    private CardAnimCtrl_TW cardAnimCtrl;
    private Action againFunc;
    private List<CardPlayVO_TW> listData;
    private bool isOnlyOne;
    private CardPlayVO_TW showVo;
    private PersonModel heroModel;
    private PersonModel heroModelTwo;

    void Awake()
    {
        instance = this;
        cardAnimCtrl = GetComponent<CardAnimCtrl_TW>();
        MasterAudio.StopAllPlaylists();
    }

    void Start()
    {
        CardAnimManager_TW.instance.playSound("ChouCardBGM");
    }

    private bool isTwo
    {
        get { return listData.Count == 2; }
    }

    public void setData(List<CardPlayVO_TW> _list, Action _againFunc, bool _isOnlyOne)
    {
        listData = _list;
        isOnlyOne = _isOnlyOne;
        againFunc = _againFunc;
        showVo = null;
        for (int i = 0; i < listData.Count; i++)
        {
            CardPlayVO_TW vo = listData[i];
            if (vo.pet == null)
            {
                continue;
            }
            // A hero not owned before the draw is new; its stones are counted after the draw.
            vo.isNewPet = vo.isPet && !CardAnimManager_TW.listOld.Contains(vo.pet.pid);
            vo.totalStone = vo.pet.card;
            vo.grow = vo.pet.grow;
            if (vo.isPet && (showVo == null || vo.quality > showVo.quality))
            {
                showVo = vo;
            }
        }
        clearHero();
        cardTwo.gameObject.SetActive(false);
        cardTen.gameObject.SetActive(false);
        btns.gameObject.SetActive(false);
        btn_skip.gameObject.SetActive(true);
        cardAnimCtrl.setStandLightHero(false);
        CardAnimManager_TW.instance.playSound("ChouCardStart");
    }

    /// <summary>
    /// Brings the hero out; with none given, the best drawn hero.
    /// </summary>
    public void birthHero(CardPlayVO_TW vo)
    {
        vo = vo ?? showVo;
        if (vo == null)
        {
            return;
        }
        clearHero();
        cardAnimCtrl.setStandAnimHero(CardAnimCtrl_TW.STATUS_GO_START);
        PersonModel.CreatePersonModel(vo.pet, standPoint, true, m => heroModel = m);
    }

    public void birthHeroTwoHero()
    {
        if (isOnlyOne || !isTwo || !listData[1].isPet || heroModelTwo != null)
        {
            return;
        }
        PersonModel.CreatePersonModel(listData[1].pet, standPointTwo, true, m => heroModelTwo = m);
    }

    public void showCard()
    {
        if (isTwo)
        {
            cardTwo.gameObject.SetActive(true);
            cardTwo.setData(listData[0], listData[1], listData);
        }
        else
        {
            cardTen.gameObject.SetActive(true);
            cardTen.setData(listData);
        }
    }

    public void heroGo()
    {
        cardAnimCtrl.setStandAnimHero(isTwo ? CardAnimCtrl_TW.STATUS_GO_MIDDLE : CardAnimCtrl_TW.STATUS_GO_LEFT);
        if (heroModel != null)
        {
            heroModel.SetAction("Run");
        }
    }

    public void showQualityEff()
    {
        if (showVo != null)
        {
            cardAnimCtrl.setStandLightHero(true, isTwo, showVo.quality);
        }
    }

    public void hideBtn()
    {
        btns.gameObject.SetActive(false);
    }

    /// <summary>
    /// The heroes stand: the show ends with the buttons.
    /// </summary>
    public void heroIdle()
    {
        if (heroModel != null)
        {
            heroModel.SetAction("Idle");
        }
        if (heroModelTwo != null)
        {
            heroModelTwo.SetAction("Idle");
        }
        btn_skip.gameObject.SetActive(false);
        btns.gameObject.SetActive(true);
        btn_again.gameObject.SetActive(againFunc != null);
    }

    private void clearHero()
    {
        if (heroModel != null)
        {
            Destroy(heroModel.gameObject);
            heroModel = null;
        }
        if (heroModelTwo != null)
        {
            Destroy(heroModelTwo.gameObject);
            heroModelTwo = null;
        }
    }

    public void onClickSkip()
    {
        MasterAudio.StopBus("card");
        if (isTwo)
        {
            cardAnimCtrl.skipAnimOneHero();
        }
        else
        {
            cardAnimCtrl.skipAnimTenHero();
        }
        if (heroModel == null)
        {
            birthHero(null);
            birthHeroTwoHero();
        }
        showCard();
        showQualityEff();
        heroIdle();
    }

    public void onClickAgain()
    {
        if (againFunc != null)
        {
            againFunc();
        }
    }

    public void onClickBack()
    {
        if (CardAnimManager_TW.instance)
        {
            CardAnimManager_TW.instance.Close();
        }
        if (DrawHeroCardNormal_TW.instance != null)
        {
            DrawHeroCardNormal_TW.instance.showExpAward();
        }
        if (DrawHeroCardLimit_TW.instance != null)
        {
            DrawHeroCardLimit_TW.instance.showExpAward();
        }
    }

    /// <summary>
    /// A draw again while the show is open plays it again in place.
    /// </summary>
    public void chouAgain(List<CardPlayVO_TW> _list, Action _againFunc, bool _isOnlyOne)
    {
        MasterAudio.StopBus("card");
        cardAnimCtrl.playAgainHero();
        setData(_list, _againFunc, _isOnlyOne);
    }

    void OnDestroy()
    {
        MasterAudio.StopBus("card");
        instance = null;
        if (MainController.instance)
        {
            MainController.instance.setAudio();
        }
    }
}
