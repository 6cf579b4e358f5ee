/*
 * Displays one pet in a formation list with its name, fight power and icon, or an obtain button
 * when the pet's level is 0 or less. Tapping the icon plays a click sound and reports the pet and
 * row to callBack. The obtain button requests Composite.SynthesisPet for the pet's pid, then
 * refetches the pet, plays the hero effect, tells the list through callBackGetHeroPet and redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class FormationHeroPetCell : MonoBehaviour
{
    [SerializeField] Transform icoCont;
    [SerializeField] TextMeshProUGUI txt_power;
    [SerializeField] Text txt_name;
    [SerializeField] GameObject PowerObj;

    [SerializeField] Button BtnGetHeroPet;

    User_pet vo;

    CommonCell cell;
    public Action<User_pet, int> callBack;
    public Action<User_pet, int> callBackGetHeroPet;
    public int index;
    public void setData(User_pet _vo)
    {
        vo = _vo;
        updataUI();
    }


    void updataUI()
    {
        if (vo == null)
        {
            return;
        }

        // An upgrade of 2 gives "Name +2"; an upgrade of 0 adds nothing.
        txt_name.text = vo.BasePet.name + (vo.upgrade > 0 ? " +" + vo.upgrade : string.Empty);
        PowerObj.SetActive(vo.lv > 0);
        BtnGetHeroPet.gameObject.SetActive(vo.lv <= 0);
        txt_power.text = Language.Get(106) + Func.Obj2StringNumber(vo.FightPower);
        CommonCellData ccd = new CommonCellData(vo);
        // The icon is created once and reused on later redraws.
        if (cell == null)
        {
            cell = CommonCell.Create(icoCont);
            cell.onPointerClick = OnClickCommonCell;
        }
        cell.Data = ccd;
    }

    public void OnClickCommonCell(CommonCell _commonCell = null)
    {
        OnClickFomation();
    }

    /** 点击切换阵型 */
    public void OnClickFomation()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");
        if (callBack != null)
        {
            // The tutorial step advances only when a callback is set.
            Teach.StepNext();
            callBack(vo, index);
        }
    }

    /** 点击获得伙伴 */
    public void OnClickGetHeroPet()
    {
        LitJson.JsonData _itemData = new LitJson.JsonData();
        _itemData["pid"] = vo.pid;
        DataPort.titleRecevie.Close();
        CardAnimManager.setListOld();
        SocketController.api("Composite.SynthesisPet", _itemData, (j) =>
        {
            // The pet is looked up again by pid so that the redraw and the callback use the
            // updated record.
            vo = DataPort.pet.GetUserPetPID(vo.pid);
            CardAnimManager.onShowHeroEff(new List<User_pet>() { vo });
            if (callBackGetHeroPet != null)
            {
                callBackGetHeroPet(vo, index);
            }
            updataUI();
        });

    }

    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
        callBack = null;
        callBackGetHeroPet = null;
    }
}
