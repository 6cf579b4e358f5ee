/*
 * Shows the skill-start effect at a role's position and reports through onPsEnd when it has
 * finished. The first Reset loads the fight effect bundle, registers fx_skill_emit with
 * EffectManager under the name's hash and shows it in the load callback; later calls show it at
 * once.
 */
using UnityEngine;
using M;
using M.Effect;

public class SkillStartTip : MonoBehaviour {
    private EffectController ps;
    private Transform tf;
    private bool trigger = false;
    private bool isInit = false;
    private Vector3 pos;
    /**
     * 特效播放完毕的Callback
    */
    public System.Action<RoleBase> onPsEnd;
    RoleBase arm;
    protected int effectId;
    [SerializeField]
    float timeHold = 1f;


    private void Init() {
        AppLoad.LoadAsset("fight/eff", "Fight", delegate () {
            isInit = true;
            string eff = "fx_skill_emit";
            GameObject go = LoadManager.GetBundleAsset<GameObject>("fight/eff", eff);
            BaseINetSingleton<EffectManager>.I.RegisterAssetPool(eff.GetHashCode(), go);
            effectId = eff.GetHashCode();
            View();
        });
    }

    /// <summary>
    /// 人物进入时停，播放特效
    /// </summary>
    public void Reset(RoleBase arm) {
        this.arm = arm;
        // The position is taken at Reset, so the effect does not follow the role afterwards.
        pos = arm.m_transform.position;
        if (!isInit) {
            Init();
        } else {
            View();
        }
    }

    private void View() {
        ps = BaseINetSingleton<EffectManager>.I.Create(effectId).GetComponent<EffectController>();
        // Unscaled time lets the effect play while game time is stopped; it lives for timeHold
        // seconds.
        ps.SetUnScaleTime(true, 1f);
        ps.SetLifeTime(timeHold);
        tf = ps.transform;
        trigger = false;
        tf.position = pos;
    }
    void Update () {
        // trigger makes onPsEnd fire once per View, as soon as the effect stops playing.
        if (!trigger && ps != null && !ps.IsPlaying()) {
            trigger = true;
            if (onPsEnd != null) {
                onPsEnd(arm);
            }
        }
    }
    void OnDestroy() {
        onPsEnd = null;
    }
}
