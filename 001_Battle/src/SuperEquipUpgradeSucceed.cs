/*
 * Fills the upgrade-success popup for an artifact's new level. It adds the role and hero stats of
 * all upgrade and star-upgrade rows below the new level as the "before" values, reads the new
 * level's row as the gain, and shows both through two property widgets. It then picks the old and
 * new icons from the sprite list by name.
 */
using GM;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
public class SuperEquipUpgradeSucceed : SuperEquipUpgradeSucceedBase
{

    [SerializeField] private HeroPropertyInfoController propRole;
    [SerializeField] private HeroPropertyInfoController propHero;

    [SerializeField] private Sprite[] sprits;

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void UpdateUI()
    {
        MasterAudio.PlaySound("GetTitle", 1f, null, 0f, null, null);
        base.UpdateUI();
        User_artifact lastUserArtifact = Data.Copy();
        // Both lists match rows with the same aid and a lower lv, so every step up to the previous
        // level is counted once.
        List<Base_artifact_upgrade> search = DataPort.artifact.ListBaseArtifactUpgrade.FindAll(d => d.aid == lastUserArtifact.aid && d.lv < lastUserArtifact.lv);
        List<Base_artifact_star_upgrade> search2 = DataPort.artifact.ListBaseArtifactStarUpgrade.FindAll(d => d.aid == lastUserArtifact.aid && d.lv < lastUserArtifact.lv);
        Base_artifact_upgrade baseArtifactUpgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == lastUserArtifact.aid && d.lv == lastUserArtifact.lv);
        Property[] nowProp = new Property[2] { new Property(), new Property() };

        // For each row, step j = 0 adds the role JSON into nowProp[0] and step j = 1 adds the hero
        // JSON into nowProp[1]; an empty JSON is skipped.
        for (int i = 0; i < search.Count; i++)
        {
            for (int j = 0; j <= 1; j++)
            {                
                if (j == 0 && !string.IsNullOrEmpty(search[i].property_role))
                {
                    Property prop = new Property();
                    prop.InitValueFromJson(search[i].property_role, string.Empty, false, false);
                    nowProp[0] += prop;
                }
                else if (j == 1 && !string.IsNullOrEmpty(search[i].property_hero))
                {
                    Property prop = new Property();
                    prop.InitValueFromJson(search[i].property_hero, string.Empty, false, false);
                    nowProp[1] += prop;
                }
            }
        }

        for (int i = 0; i < search2.Count; i++)
        {
            for (int j = 0; j <= 1; j++)
            {                
                if (j == 0 && !string.IsNullOrEmpty(search2[i].property_role))
                {
                    Property prop = new Property();
                    prop.InitValueFromJson(search2[i].property_role, string.Empty, false, false);
                    nowProp[0] += prop;
                }
                else if (j == 1 && !string.IsNullOrEmpty(search2[i].property_hero))
                {
                    Property prop = new Property();
                    prop.InitValueFromJson(search2[i].property_hero, string.Empty, false, false);
                    nowProp[1] += prop;
                }
            }
        }

        Property[] afterProp = new Property[2] { new Property(), new Property() };
        for (int i = 0; i <= 1; i++)
        {
            // afterProp holds only the new level's own row; baseArtifactUpgrade must exist for
            // this aid and lv.
            if(i==0 && !string.IsNullOrEmpty(baseArtifactUpgrade.property_role))
            {
                afterProp[0].InitValueFromJson(baseArtifactUpgrade.property_role, string.Empty, false, false);
            }
            else if (i == 1 && !string.IsNullOrEmpty(baseArtifactUpgrade.property_hero))
            {
                afterProp[1].InitValueFromJson(baseArtifactUpgrade.property_hero, string.Empty, false, false);
            }
        }

        // Each widget shows the total as {p1} and the new gain as +{p2}.
        propRole.UpdateUIBy2Prop(nowProp[0],afterProp[0], "{p1}", "+{p2}");
        propHero.UpdateUIBy2Prop(nowProp[1],afterProp[1], "{p1}", "+{p2}");

        // The default icon names are aid_1 and aid_lv, for example "3_1" and "3_2" for aid 3 at lv
        // 2; the icon fields of the rows at lv-1 and lv replace them when those rows exist.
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
        // Names are matched exactly; if no sprite matches, that image is given a null sprite.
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
        MainController.CloseUI("SuperEquipUpgradeSucceed", false);
    }

}
