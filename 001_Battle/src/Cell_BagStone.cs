/*
 * Shows one pet entry: its name always, and for an owned pet also its level, a deployed marker and
 * a star count looked up by growth value.
 */
using DB;
using LitJson;
using M;
using UnityEngine;
using UnityEngine.UI;

public class Cell_BagStone : MonoBehaviour {

    [SerializeField] private GameObject img_new;
    [SerializeField] private GameObject img_out;
    [SerializeField] private LanguageLabel txt_call;
    [SerializeField] private LanguageLabel txt_name;
    [SerializeField] private Text txt_lv;
    [SerializeField] private Star5Comp2 stars;


    [SerializeField] Image slide_red;
    [SerializeField] Image slide_blue;
    [SerializeField] private GameObject iconParent;


    public Base_pet pet_Base;
    public User_pet pet_User;

    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// _pet_Base must be non-null, since its name is always read. _pet_User may be null for a pet
    /// not yet owned, which blanks the level and shows zero stars.
    /// </summary>
    public void setData(Base_pet _pet_Base, User_pet _pet_User) {
        this.pet_Base = _pet_Base;
        this.pet_User = _pet_User;
        upDataUI();
    }

    void upDataUI() {
        txt_name.text = pet_Base.name;
        if (pet_User != null) {
            txt_lv.text = pet_User.lv.ToString();
            img_out.gameObject.SetActive((pet_User.position != 0));

            // Stars come from the first base_grow row whose grow matches the pet's growth.
            Base_grow bg = DBManager.I.DBH.SelectFirstDB<Base_grow>("base_grow", "`grow`=" + pet_User.grow);
            stars.setNum(bg.star);
        } else {
            img_new.gameObject.SetActive(false);
            txt_lv.text = string.Empty;
            img_out.gameObject.SetActive(false);
            stars.setNum(0);
        }
    }

    private void OnDestroy() {
    }
}
