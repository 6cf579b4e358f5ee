/*
 * Drives the Aoyi skill button. It keeps the base button's per-frame cooldown refresh but
 * overrides ViewCd so the mask fills as the cooldown drains, and swaps the mask for a Spine effect
 * once the mask is full. OnSkill, called from outside, returns the button to its cooling look,
 * restarts the click particle and plays a sound. Update then steps that particle by hand through
 * UpdateEffect and hides it once its duration has passed; timer and particle are the state these
 * two share.
 */
using Battle;
using DG.Tweening;
using M.Common;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIAoyiButton : UISkillButton {
    [SerializeField]
    private GameObject canEff;
    [SerializeField]
    private GameObject clickEff;
    [SerializeField]
    private AudioClip acAoyi;
    [SerializeField]
    private Image maskBg;
    [SerializeField]
    private SkeletonMecanim aoyiEffect;
    /// <summary>
    /// Cached from clickEff in Awake. OnSkill restarts it and UpdateEffect advances it manually
    /// each frame.
    /// </summary>
    private ParticleSystem particle;
    /// <summary>
    /// Seconds the click effect has been stepped since the last OnSkill, compared against the
    /// particle's main duration.
    /// </summary>
    private float timer = 0;
    void Awake() {
        if (canEff != null) {
            canEff.SetActive(false);
        }
        if (clickEff) {
            clickEff.SetActive(false);
        }
        particle = clickEff.GetComponentInChildren<ParticleSystem>();
    }
    protected override void ViewCd(bool mustView = false) {
        bool was_have_data = false;
        // In change-play fights the Aoyi button keeps reading cooldown from data even when the
        // role's skill list lacks the skill, a case where hasData alone would stop it.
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
        // This is the inverse of the base fill. A cooldown of 5 out of 20 gives 1 - 5/20 = 0.75,
        // so the mask reaches 1 when the skill is ready.
        float fillAmount = 1f - 1f * data.GetCd(skillId) / data.GetCdMax(skillId);
        if (mask.fillAmount != fillAmount) {
            mask.fillAmount = fillAmount;
        }
        if (skillCdEff != null && lastCd != 0 && data.GetCd(skillId) == 0) {
            ViewCdEff();
        }
        lastCd = data.GetCd(skillId);
        if (canEff != null) {
            // Fill is 0 only while the cooldown equals its maximum.
            canEff.SetActive(mask.fillAmount == 0);
        }
        // Ready state hides the mask and its background and shows the Spine effect; the else
        // branch reverses all three while cooling.
        if (Mathf.Approximately(mask.fillAmount, 1)) {
            if (mask != null && mask.gameObject.activeSelf) {
                mask.gameObject.SetActive(false);
            }
            if (maskBg.enabled) {
                maskBg.enabled = false;
            }
            if (aoyiEffect != null && !aoyiEffect.gameObject.activeSelf) {
                aoyiEffect.gameObject.SetActive(true);
                aoyiEffect.Initialize(false);
                // Unscaled time keeps the Spine animation running when Time.timeScale is slowed or
                // set to zero.
                aoyiEffect.Translator.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
        } else {
            if (mask != null && !mask.gameObject.activeSelf) {
                mask.gameObject.SetActive(true);
            }
            if (!maskBg.enabled) {
                maskBg.enabled = true;
            }
            if (aoyiEffect != null && aoyiEffect.gameObject.activeSelf) {
                aoyiEffect.gameObject.SetActive(false);
            }
        }
    }
    protected override void Update() {
        base.Update();
        // This uses a fixed step of 0.025 s per frame rather than Time.deltaTime, so the click
        // effect's length follows frame count; at 40 frames per second it matches real time.
        UpdateEffect(0.025f);
    }
    public void OnSkill() {
        timer = 0;
        if (canEff) {
            canEff.SetActive(false);
        }
        if (clickEff) {
            clickEff.SetActive(true);
        }
        if (particle) {
            // Clear then Play restarts the burst from the beginning even if an earlier one is
            // still running. The false argument leaves child systems alone.
            particle.Clear();
            particle.Play(false);
        }
        if (mask != null && !mask.gameObject.activeSelf) {
            mask.gameObject.SetActive(true);
        }
        if (!maskBg.enabled) {
            maskBg.enabled = true;
        }
        if (aoyiEffect != null && aoyiEffect.gameObject.activeSelf) {
            aoyiEffect.gameObject.SetActive(false);
        }
        SoundManager.I.PlayKeySound2D(acAoyi);
    }
    public void UpdateEffect(float deltaTime) {
        if (clickEff.activeSelf) {
            timer += deltaTime;
            // With restart false, Simulate advances the particle from its current point, so it
            // plays independently of the time scale.
            particle.Simulate(deltaTime, false, false);
            if (timer >= particle.main.duration) {
                clickEff.SetActive(false);
            }
        }
    }
}
