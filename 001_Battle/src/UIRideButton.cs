/*
 * Ride-skill button that keeps the base cooldown display. It forces a full mask and hides the
 * ready effect when the role lacks the skill, and loads its icon from the ride table instead of
 * the skill table.
 */
using Battle;
using DB;
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;

public class UIRideButton : UISkillButton
{
    [SerializeField]
    private GameObject canEff;
    void Awake()
    {
        if (canEff != null)
        {
            canEff.SetActive(false);
        }
    }
    protected override void ViewCd(bool mustView = false)
    {
        base.ViewCd(mustView);
        bool skilData = true;
        if (data == null || data.Data == null || !data.Data.skills.ContainsKey(skillId))
        {
            skilData = false;
        }
        if (!skilData)
        {
            if (canEff != null)
            {
                canEff.SetActive(false);
            }
            // Base ViewCd returns early without touching the mask when there is no data, so full
            // cover is set here.
            mask.fillAmount = 1;
        }
        else
        {
            if (canEff != null)
            {
                // Base fill is cd/cdMax, so 0 means the skill is ready.
                canEff.SetActive(mask.fillAmount == 0);
            }
        }
    }
    protected override void SetCell()
    {
        if (icon == null)
        {
            return;
        }
        if (GameInfo.rideUIId != 0)
        {
            Base_ride ride = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_ride>("base_ride", "id=" + GameInfo.rideUIId, string.Empty);
            // The sprite is set in the load callback, so the icon keeps its old sprite until the
            // bundle has loaded.
            AppLoad.LoadAsset("icon/ride", "Fight", delegate () {
                icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/ride", ride.urlPic);
            });
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
    }
}
