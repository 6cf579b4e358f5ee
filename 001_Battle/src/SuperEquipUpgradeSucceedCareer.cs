using GM;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Fills the career-based upgrade-success popup. It builds the "before" stats from a copy of the
/// artifact set to the previous level and adds the result of GetUpgradeProperty for the current
/// artifact. The gain comes from the upgrade row at the previous level. Icons are chosen by name as
/// in the role/hero popup.
/// </summary>
public class SuperEquipUpgradeSucceedCareer : SuperEquipUpgradeSucceedBase
{
    [SerializeField]
    private HeroPropertyInfoController propUpgrade;

    [SerializeField] private Sprite[] sprits;

    public override void UpdateUI()
    {
        base.UpdateUI();
        MasterAudio.PlaySound("GetTitle", 1f, null, 0f, null, null);
        int career = Data.BaseArtifact.career;
        User_artifact lastUserArtifact = Data.Copy();
        Property _propertyDiskDef = new Property();
        // The copy is put one level back, every spec entry is set to "2" and sort to 8, and
        // GetArtifactProperty then gives the stats shown before the upgrade.
        lastUserArtifact.lv = Data.lv - 1;
        for (int i = 0; i < lastUserArtifact.spec.Length; i++)
        {
            lastUserArtifact.spec[i] = "2";
        }
        lastUserArtifact.sort = 8;
        Property _property = DataPort.artifact.GetArtifactProperty(lastUserArtifact)[career];

        // Four slots are passed by ref, and GetUpgradeProperty fills them for the one artifact in
        // tempUsers; the career slot is added to the previous-level stats.
        Property[] porpUpgrade = new Property[4] { new Property(), new Property(), new Property(), new Property() };
        List<User_artifact> tempUsers = new List<User_artifact>();
        tempUsers.Add(Data);
        DataPort.artifact.GetUpgradeProperty(tempUsers, ref porpUpgrade, -1);

        Property _propBefore = new Property();
        _propBefore += _property + porpUpgrade[career];

        // The gain row is the one at lv - 1, and it must exist, because its property JSON is read
        // without a null check.
        Base_artifact_upgrade base_artifact_upgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == lastUserArtifact.aid && d.lv == lastUserArtifact.lv);
        Property _propertyAfter = new Property();
        _propertyAfter.InitValueFromJson(base_artifact_upgrade.property, string.Empty, false, false);

        propUpgrade.UpdateUI(_propBefore, _propertyAfter, career);
        // Uses the same icon naming as the role/hero popup: aid_1 and aid_lv by default, replaced
        // by the icon fields of the rows at lv-1 and lv.
        string orgIconName = Data.aid + "_" + 1;
        string curIconName = Data.aid + "_" + Data.lv;
        int orglv = Data.lv - 1;
        int curlv = Data.lv;
        Base_artifact_upgrade orgbase = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.lv == orglv && d.aid == Data.aid);
        Base_artifact_upgrade curbase = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.lv == curlv && d.aid == Data.aid);
        if (orgbase != null)
            orgIconName = orgbase.icon;
        if (curbase != null)
            curIconName = curbase.icon;

        Sprite icon_org = null;
        Sprite icon_cur = null;
        for (int i = 0; i < sprits.Length; i++)
        {
            if (sprits[i].name.Equals(orgIconName))
                icon_org = sprits[i];
            if (sprits[i].name.Equals(curIconName))
                icon_cur = sprits[i];
        }

        img_data[0].sprite = icon_org;
        img_data[0].SetNativeSize();
        img_data[1].sprite = icon_cur;
        img_data[1].SetNativeSize();
    }

    public override void OnClickClose()
    {
        MainController.CloseUI("SuperEquipUpgradeSucceedCareer", false);
    }
}
