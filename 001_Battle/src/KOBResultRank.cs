/*
 * Fills the final result screen from KOBEndData: a ranking list of listUsers, hero models with
 * names for the first entries of listUserPet, and one worship button per rank whose grey state
 * comes from listManito. Worshipping sends FightServers.Worship, shows any returned awards, marks
 * that rank's listManito entry "1" and refreshes the buttons. listManito is indexed from 0, while
 * ranks start at 1. The guess-result handler opens its view only when listUsersBet has entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class KOBResultRank : DataListController<FSUserVo>
{
    [SerializeField]
    private HeroModel[] heroModel;
    [SerializeField]
    private LanguageLabel[] txtName;
    [SerializeField]
    private Button[] btnManito;

    private List<User_pet> listPet = new List<User_pet>();
    private List<string> listName = new List<string>();

    public void SetContent()
    {
        listPet = DataPort.kingOfBattle.KOBEndData.listUserPet;
        listName = DataPort.kingOfBattle.KOBEndData.listName;
        dataList = DataPort.kingOfBattle.KOBEndData.listUsers;
        this.Reload();

        LoadHero();
        UpdateManitoStatus();
    }

    public void LoadHero()
    {
        // Models past the pet count are cleared and their person object destroyed; e.g. 3 models
        // and 2 pets clear slot 2. listName needs an entry for each shown pet.
        int len = heroModel.Length;
        int lenPet = listPet.Count;

        for (int i = 0; i < len; i++)
        {
            if (i < lenPet)
            {
                heroModel[i].Data = listPet[i];
                txtName[i].text = listName[i];
            }
            else
            {
                txtName[i].text = string.Empty;
                heroModel[i].Data = null;
                if (heroModel[i].person != null)
                    Destroy(heroModel[i].person.gameObject);
            }
        }
    }

    private void UpdateManitoStatus()
    {
        // listManito needs at least as many entries as btnManito; "1" calls SetGrey with true and
        // any other value calls it without the flag.
        int len = btnManito.Length;
        for (int i = 0; i < len; i++)
        {
            if (DataPort.kingOfBattle.KOBEndData.listManito[i].Equals("1"))
            {
                Func.SetGrey(btnManito[i].gameObject, true);
            }
            else
            {
                Func.SetGrey(btnManito[i].gameObject);
            }
        }
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBResultRankCell item = cell.GetComponent<KOBResultRankCell>();
        item.SetContent(dataList[i], i);
    }

    public void OnClickShop()
    {
        MainController.OpenUI("Exchange", UIController.instance.canvasFront.gameObject, new ExchangeOpenVO(Exchange.TYPE_KINGOFBATTLE, false));
    }

    public void OnClickManito(int _pos)
    {
        // A rank already marked "1" returns without a request; _pos 1 reads listManito[0].
        if (DataPort.kingOfBattle.KOBEndData.listManito[_pos - 1].Equals("1"))
            return;

        JsonData jd = new JsonData();
        jd["rank"] = _pos;

        SocketController.api("FightServers.Worship", jd, (JsonData d) =>
        {
            // addWards is optional in the reply; the rank is marked "1" whether or not it is
            // present.
            if (((IDictionary)d).Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(d["addWards"].ToString());
            }

            DataPort.kingOfBattle.KOBEndData.listManito[_pos - 1] = "1";
            UpdateManitoStatus();
        });
    }

    public void OnClickGuessResult()
    {
        if (DataPort.kingOfBattle.KOBEndData.listUsersBet.Count <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(54050));
            return;
        }

        MainController.OpenUI("KOBTipGuessResult", MainController.ContainerFrontTop, null);
    }
}
