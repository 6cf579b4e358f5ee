/*
 * Holds the data types used by formation screens and the grid list of pets. FormationHeroPet shows
 * each FormationOBJ's pet in a FormationHeroPetCell and passes pet clicks, with the row index, to
 * callBack. When a cell obtains a new hero, the list stores the refreshed pet back into that row.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class FormationOBJ
{
    public int sortId;
    public int sortQuality;
    public int sortBaseId;
    public User_pet userPet;
}

public class ForamtionData
{
    public FormationType curFormationType;
    public Sprite bgFight;
    public GuildFightData guildFightData;
    public KOBFormationData kobFormationData;
    public string recommendPower = string.Empty;
}

public class GuildFightData
{
    public int curTeam;
    public string[] strPet;
    public List<User_pet> listUserPetG;
}

public class KOBFormationData
{
    public int curTeam;
    public string[] strPet;
    public List<User_pet> listUserPetG;
}

public class FormationHeroPet : GridDataListController<FormationOBJ>
{
    public Action<User_pet, int> callBack;

    protected override void Awake()
    {
        // The template is hidden before base setup, so only the populated copies appear.
        prefabCell.gameObject.SetActive(false);
        base.Awake();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FormationHeroPetCell fhpc = cell.GetComponent<FormationHeroPetCell>();
        fhpc.gameObject.SetActive(true);
        // Cells are reused, so handlers are attached only once. index is assigned before setData
        // so that clicks report the current row.
        if (fhpc.callBack == null)
        {
            fhpc.callBack = OnClickFormation;
        }
        if (fhpc.callBackGetHeroPet == null)
        {
            fhpc.callBackGetHeroPet = OnClickGetHeroPet;
        }
        fhpc.index = i;
        fhpc.setData(dataList[i].userPet);
    }

    public void OnClickFormation(User_pet _userPet, int index)
    {
        if (callBack != null)
        {
            callBack(_userPet, index);
        }
    }
    public void OnClickGetHeroPet(User_pet _userPet, int index)
    {
        // Replacing the row's pet keeps later redraws of this row from showing the record from
        // before synthesis.
        dataList[index].userPet = _userPet;
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Dropping the listener reference stops clicks from reaching it after destruction.
        callBack = null;
    }
}
