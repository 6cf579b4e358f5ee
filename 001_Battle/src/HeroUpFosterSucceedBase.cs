/*
 * Shared base for the grow-up success panels: holds the model, frame, skill display and stat text
 * references that derived views fill, and plays the "StarUp" sound in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DarkTonic.MasterAudio;

public class HeroUpFosterSucceedBase : UIViewController<User_pet>
{
    [SerializeField]
    protected HeroModel model;

    [SerializeField]
    protected RectTransform baseTransform;

    [SerializeField]
    protected GameObject skillObj;

    [SerializeField]
    protected Image icon;

    [SerializeField]
    protected TextMeshProUGUI txtInfo;

    [SerializeField]
    protected Text txtName;

    protected Base_skill_open baseSkillOpen;

    [SerializeField]
    protected Text[] txt_Property;

    public virtual void Start()
    {
        MasterAudio.PlaySound("StarUp", 1f, null, 0f, null, null, false, false);
    }
}
