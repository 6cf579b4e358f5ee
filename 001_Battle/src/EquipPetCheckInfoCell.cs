/*
 * Shows the hero linked to an equipped pet. It finds the Base_pet whose id matches the pet's petid
 * and sets its head icon, name and quality border; if none matches, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPetCheckInfoCell : UIDataController<User_equippet>
{
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Image img_hero;
    [SerializeField]
    private Image img_boarder;
    [SerializeField]
    private Sprite[] spr_boarder;

    public override void UpdateUI()
    {
        base.UpdateUI();
        Base_equippet bep = Data.BaseEquipPet;
        Base_pet bp = DataPort.pet.ListBase.Find(d =>
        {
            // petid is a string parsed on every comparison, so a non-numeric value throws
            // FormatException.
            return d.id == int.Parse(bep.petid);
        });
        if (bp != null)
        {
            img_hero.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", bp.urlPic);
            txt_name.text = bp.name;
            // quality indexes spr_boarder directly, so every quality value needs a sprite at that
            // index.
            img_boarder.sprite = spr_boarder[bp.quality];
        }
    }
}
