/*
 * Shows the result of a rune rise. OnBeforeShow takes the HeroPetRuneUpData stored under the
 * view's own name, keeps its pre-rise Property and assigns the refreshed pet. UpdateUI then lists
 * hp, attack, physical and magic defense, before the rise in the first block and after it in the
 * second.
 */
using DarkTonic.MasterAudio;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetRuneUpSucceed : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel model;

    [SerializeField]
    private Text[] txtContent;

    [SerializeField]
    private TextMeshProUGUI txtName;
    [SerializeField]
    private TextMeshProUGUI[] txt_Property;

    private Property pty;

    private void Start()
    {
        MasterAudio.PlaySound("StarUp", 1f);
    }

    protected override void OnBeforeShow()
    {
        // The pipeline key must match the view name that HeroPetPropertyController loads with this
        // data.
        HeroPetRuneUpData hprud = (HeroPetRuneUpData)UIViewPipeline.Get("HeroPetRuneUpSucceed");
        pty = hprud.pty;
        this.Data = hprud.userPet;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        model.Data = data;
        // Shows the upgrade even when it is 0, for example "name+0".
        txtName.text = this.data.BasePet.name + "+" + this.data.upgrade;

        var map = data.Copy();
        var po = Data.Property;
        var pa = pty;
        txt_Property[0].text = Property.GetFieldName(PropertyField.Hp) + ":" + Func.Obj2StringNumber(pa.hp, 0) + "\n" + Property.GetFieldName(PropertyField.Attack) + ":" + Func.Obj2StringNumber(pa.attack, 0) + "\n" + Property.GetFieldName(PropertyField.PDef) + ":" + Func.Obj2StringNumber(pa.pDef, 0) + "\n" + Property.GetFieldName(PropertyField.MDef) + ":" + Func.Obj2StringNumber(pa.mDef, 0);
        txt_Property[1].text = Property.GetFieldName(PropertyField.Hp) + ":" + Func.Obj2StringNumber(po.hp, 0) + "\n" + Property.GetFieldName(PropertyField.Attack) + ":" + Func.Obj2StringNumber(po.attack, 0) + "\n" + Property.GetFieldName(PropertyField.PDef) + ":" + Func.Obj2StringNumber(po.pDef, 0) + "\n" + Property.GetFieldName(PropertyField.MDef) + ":" + Func.Obj2StringNumber(po.mDef, 0);
    }
}

/// <summary>
/// Filled by HeroPetPropertyController: pty before the request, userPet after the reply.
/// </summary>
public class HeroPetRuneUpData
{
    public Property pty;
    public User_pet userPet;
}
