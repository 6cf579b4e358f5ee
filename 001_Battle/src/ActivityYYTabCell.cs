/*
 * Renders one activity tab: it shows the plan's name, marks the tab selected when its plan type
 * matches the controller's current plan, and shows or hides a red marker from that plan's status
 * in the activity data. A selected tab has its button disabled and uses the first title material;
 * other tabs use the second. SetContent must run first, because UpdateRed and OnClickBtn both read
 * the stored plan. After that, Update keeps the material in step with the button's interactable
 * state every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;

using System;
using M;
using DarkTonic.MasterAudio;
using I2.Loc;
using DG.Tweening;
using TMPro;

public class ActivityYYTabCell : MonoBehaviour
{
	[SerializeField]
    TextMeshProUGUI txtName;
	[SerializeField]
	Button btnTab;
	[SerializeField]
	Outline outLine;
	[SerializeField]
	GameObject obj_red;

    public Action<Base_plan> OnClickPanelCB;

    private Base_plan basePlan;

	public string[] tabTitleFont;

    /// <summary>
    /// Stores the plan and applies the selection state. Selection is decided by plan type, not id,
    /// so every tab whose plan shares the current type shows as selected.
    /// </summary>
    public void SetContent(Base_plan _basePlan)
    {
        basePlan = _basePlan;
        txtName.text = basePlan.name;
		if (ActivityYYController.Instance.curBasePlan != null && ActivityYYController.Instance.curBasePlan.type == basePlan.type) {
			btnTab.interactable = false;
			// tabTitleFont needs at least two entries: index 0 holds the term for the selected
			// material and index 1 the term for the normal one.
			txtName.fontSharedMaterial = SetMaterial(txtName, this.tabTitleFont[0]);
		} else {
			btnTab.interactable = true;
			txtName.fontSharedMaterial = SetMaterial(txtName, this.tabTitleFont[1]);
		}
        UpdateRed();
    }

    void UpdateRed()
    {
        if (basePlan != null)
        {
            // Looks the plan up again by id in the live plan list, so the marker follows current
            // status rather than the copy passed to SetContent. A plan missing from the list, or
            // no plan at all, hides the marker.
            Base_plan date = DataPort.activity.listPlan.Find(d => d.id == basePlan.id);
            User_plan up = date != null ? DataPort.activity.GetUserPlan(date.id) : null;
            if (date != null)
            {
                // Only status 1 shows the marker.
                SetRed(date.status == 1);
            }
            else
            {
                SetRed(false);
            }
        }
        else
        {
            SetRed(false);
        }
    }
    private void SetRed(bool isRed)
    {
        if (obj_red != null)
        {
            obj_red.SetActive(isRed);
        }
    }

	/// <summary>
	/// Derives the material from interactable on every frame, so anything elsewhere that toggles
	/// the button also changes the title's look.
	/// </summary>
	void Update() {
		if (btnTab.interactable) {
			txtName.fontSharedMaterial = SetMaterial(txtName, this.tabTitleFont[1]);
		} else {
			txtName.fontSharedMaterial = SetMaterial(txtName, this.tabTitleFont[0]);
		}
	}

	public void OnClickBtn()
	{
		// A click on the tab whose type is already current does nothing, so the callback never
		// fires for the selected tab.
		if (ActivityYYController.Instance.curBasePlan != null && ActivityYYController.Instance.curBasePlan.type == basePlan.type) {
			return;
		}
        
		if(OnClickPanelCB != null)
        {
            OnClickPanelCB(basePlan);
        }
	}

	/// <summary>
	/// Treats matName as a localization term and loads the Material translated for it. An empty
	/// name or a failed lookup falls back to the text's first shared material, which leaves the
	/// look unchanged.
	/// </summary>
	Material SetMaterial(TextMeshProUGUI txt,string matName)
	{
		if(!matName.Equals(string.Empty))
		{
			Material mat = LocalizationManager.GetTranslatedObject<Material>(LocalizationManager.GetTermTranslation(matName));
            if (mat != null)
            {
                return mat;
            }
		}
		
		return txt.fontSharedMaterials[0];
	}

	void OnDestroy()
    {

    }
}
