using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// The hero draw show (CardAnimManager.onShowHeroEff). The timeline's events (CardAnimEvent) bring
/// the best drawn hero out of the door, turn the card (one hero's card, or the cards of a ten draw),
/// walk the hero to its stand under the light of its quality and end with the buttons: again draws
/// once more, back closes the show. Skip jumps to the end.
/// </summary>
public class CardAnimHeroEff : MonoBehaviour {

    [SerializeField]
    private GameObject btns;
    [SerializeField]
    private Button btn_again;
    [SerializeField]
    private Button btn_skip;
    [SerializeField]
    private Card_HeroCard cardOne;
    [SerializeField]
    private CardTenShow cardTen;
    [SerializeField]
    private Transform standPoint;
    public static CardAnimHeroEff instance;
    private CardAnimCtrl cardAnimCtrl;
    private Action againFunc;
    private List<CardPetVO> listData;
    private CardPetVO showVo;
    private PersonModel heroModel;

    void Awake()
    {
        instance = this;
        cardAnimCtrl = GetComponent<CardAnimCtrl>();
        MasterAudio.StopAllPlaylists();
    }

    void Start()
    {
        CardAnimManager.instance.playSound("ChouCardBGM", true);
    }

    private bool isTen
    {
        get { return listData.Count > 1; }
    }

    public void setData(List<User_pet> _list, Action _againFunc)
    {
        listData = _list.ConvertAll(p => new CardPetVO { pet = p, isNew = CardAnimManager.isNew(p), oldCard = p.card });
        // The hero that comes out is the first of the best quality.
        showVo = listData[0];
        for (int i = 1; i < listData.Count; i++)
        {
            if (listData[i].pet.BasePet.quality > showVo.pet.BasePet.quality)
            {
                showVo = listData[i];
            }
        }
        againFunc = _againFunc;
        clearHero();
        cardOne.gameObject.SetActive(false);
        cardTen.gameObject.SetActive(false);
        btns.gameObject.SetActive(false);
        btn_skip.gameObject.SetActive(true);
        cardAnimCtrl.setStandLightHero(false);
        CardAnimManager.instance.playSound("ChouCardStart", false);
    }

    public void birthHero()
    {
        clearHero();
        cardAnimCtrl.setStandAnimHero(CardAnimCtrl.STATUS_GO_START);
        PersonModel.CreatePersonModel(showVo.pet, standPoint, true, m => heroModel = m);
    }

    public void showCard()
    {
        if (isTen)
        {
            cardTen.setData(listData);
            // setData leaves the list hidden.
            cardTen.gameObject.SetActive(true);
        }
        else
        {
            cardOne.gameObject.SetActive(true);
            cardOne.setData(showVo);
        }
    }

    public void heroGo()
    {
        cardAnimCtrl.setStandAnimHero(isTen ? CardAnimCtrl.STATUS_GO_LEFT : CardAnimCtrl.STATUS_GO_MIDDLE);
        if (heroModel != null)
        {
            heroModel.SetAction("Run");
        }
    }

    public void showQualityEff()
    {
        cardAnimCtrl.setStandLightHero(true, !isTen, showVo.pet.BasePet.quality);
    }

    public void hideBtn()
    {
        btns.gameObject.SetActive(false);
    }

    /// <summary>
    /// The hero stands: the show ends with the buttons.
    /// </summary>
    public void heroIdle()
    {
        if (heroModel != null)
        {
            heroModel.SetAction("Idle");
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
    }

    public void onClickSkip()
    {
        MasterAudio.StopBus("card");
        if (isTen)
        {
            cardAnimCtrl.skipAnimTenHero();
        }
        else
        {
            cardAnimCtrl.skipAnimOneHero();
        }
        if (heroModel == null)
        {
            birthHero();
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
        if (CardAnimManager.instance)
        {
            CardAnimManager.instance.Close();
        }
        if (DrawHeroCardV2.instance != null)
        {
            DrawHeroCardV2.instance.showExpAward();
        }
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
    }

    /// <summary>
    /// A draw again while the show is open plays it again in place.
    /// </summary>
    public void chouAgain(List<User_pet> _list, Action _againFunc)
    {
        MasterAudio.StopBus("card");
        cardAnimCtrl.playAgainHero();
        setData(_list, _againFunc);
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
