/*
 * Base skill button that maps a configured slot to a skill id. While the fight is running, it
 * redraws that skill's cooldown each frame as a number, a radial mask and a ready effect. SetData
 * binds the role and lock state and must run before anything shows; it sets the icon, lock and tip
 * objects and then forces a full redraw. Subclasses override ViewCd and SetCell for the buttons
 * that use the reserved slots -1 and -2. lastCd carries the previous frame's cooldown, so text
 * updates and the ready effect fire only on a change.
 */
using Battle;
using Battle.Buff;
using M.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISkillButton : MonoBehaviour {
    [SerializeField]
    protected int _skillId;
    [SerializeField]
    protected Text txtSkillCd;
    [SerializeField]
    protected Image mask;
    [SerializeField]
    protected Image icon;
    [SerializeField]
    protected GameObject layerTip;
    [SerializeField]
    protected Transform tip;
    [SerializeField]
    protected GameObject _lock;
    [SerializeField]
    protected ParticleSystem skillCdEff;
    private bool isLock;
    protected IUIRole data;
    protected float lastCd;
    protected string skillId {
        get {
            // Slots -1 and -2 map to reserved names. Any other value indexes GameInfo.uiSkills and
            // yields null when the index is past the end.
            if (_skillId == -1) {
                return "Aoyi";
            } else if (_skillId == -2) {
                return "Mount";
            }
            if (GameInfo.uiSkills.Count <= _skillId) {
                return null;
            }
            return GameInfo.uiSkills[_skillId];
        }
    }
    public void SetData(IUIRole _data, bool _isLock) {
        data = _data;
        isLock = _isLock;
        SetCell();
        SetLock();
        SetTip();
        // Passing true forces the cooldown text to be written even if it equals the last value,
        // but only once the fight has started.
        View(true);
    }
    public bool hasData {
        get {
            if (skillId == null) {
                return false;
            }
            if (data == null || data.Data == null || !data.Data.skills.ContainsKey(skillId)) {
                return false;
            }
            return true;
        }
    }
    private void SetTip() {
        if (tip == null) {
            return;
        }
        // This runs after SetLock, so with a tip assigned the tip layer ends up hidden whatever
        // the lock state.
        layerTip.SetActive(false);
    }
    protected virtual void SetLock() {
        if (layerTip != null) {
            layerTip.SetActive(!isLock);
        }
        if (_lock != null) {
            _lock.SetActive(isLock);
        }
    }
    protected virtual void SetCell() {
        try {
            if (icon == null) {
                return;
            }
            mask.fillAmount = 0;
            if (!hasData) {
                icon.sprite = null;
                icon.transform.parent.gameObject.SetActive(false);
                return;
            }
            Base_skill skill = data.Data.skills[skillId].bs;
            icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", skill.urlPic);
            icon.transform.parent.gameObject.SetActive(true);
        } catch (Exception) {
        }
    }
    float timeCur = -1f, timeMax = 1.0f;
    protected virtual void ViewCd(bool mustView = false) {
        bool was_have_data = false;
        if (data != null && GameInfo.fightSType.isChangePlay && skillId == "Aoyi") {
            was_have_data = true;
        }
        if (!was_have_data && !hasData) {
            if (txtSkillCd != null) {
                txtSkillCd.text = string.Empty;
            }
            return;
        }
        int cd = (int)data.GetCd(skillId);
        if (txtSkillCd != null) {
            // Text is rewritten only when the whole-second value changes, so 3.7 and 3.2 both show
            // 3, and 0 shows as blank.
            if (cd != (int)lastCd || mustView) {
                string cd_s;
                if (cd == 0) {
                    cd_s = string.Empty;
                } else {
                    cd_s = cd.ToString();
                }
                txtSkillCd.text = cd_s;
            }
        }
        // The mask covers the share of cooldown left: 5 of 20 gives 0.25, and it is 0 when the
        // skill is ready.
        float fillAmount = 1f * data.GetCd(skillId) / data.GetCdMax(skillId);
        if (mask.fillAmount != fillAmount) {
            mask.fillAmount = fillAmount;
        }
        // This fires once, on the change to ready. Since lastCd starts at 0, a skill that is
        // already ready when bound plays no effect.
        if (skillCdEff != null && lastCd != 0 && data.GetCd(skillId) == 0) {
            ViewCdEff();
        }
        lastCd = data.GetCd(skillId);
    }
    protected void ViewCdEff() {
        skillCdEff.gameObject.SetActive(true);
        // Stop and Clear before Play restart the effect from the beginning even if it is still
        // playing.
        skillCdEff.Stop();
        skillCdEff.Clear();
        skillCdEff.Play();
    }
    public void ShowCdEff() {
        if (hasData && data.GetCd(skillId) == 0) {
            ViewCdEff();
        }
    }
    private void UpdateSkillCdEff() {
        if (skillCdEff != null) {
            if (skillCdEff.time == skillCdEff.main.duration) {
                skillCdEff.gameObject.SetActive(false);
            }
        }
    }
    protected virtual void Update() {
        View();
    }
    private void View(bool mustView = false) {
        // Nothing updates before GameInfo.isStartFight, including the forced redraw from SetData.
        if (GameInfo.isStartFight) {
            ViewCd(mustView);
            UpdateSkillCdEff();
        }
    }
}
