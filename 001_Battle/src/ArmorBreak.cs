using UnityEngine;
using M;

/// <summary>
/// 破防效果
/// 目标：怪物可以被玩家破防
/// 效果（破防begin）：在被破防对象位置出现破防特效，时间放慢，镜头切换为破防镜头
/// 效果（破防end）：时间恢复，镜头结束破防
/// </summary>
public class ArmorBreak
{
    /// <summary>
    /// 破防时的时间缩放
    /// </summary>
    private const float ZOOM = 0.3f;
    /// <summary>
    /// hold镜头时长
    /// </summary>
    private const float TIME_HOLD = 2f;
    /// <summary>
    /// 特效资源包
    /// </summary>
    private const string EFF_ASSET_KEY = "fight/eff";
    /// <summary>
    /// 特效资源名
    /// </summary>
    private const string EFF_ASSET_NAME = "ArmorBreak";
    /// <summary>
    /// 特效实例
    /// </summary>
    private Transform eff;
    /// <summary>
    /// 特效实例ps
    /// </summary>
    private ParticleSystem effPs;
    /// <summary>
    /// 当前实例
    /// </summary>
    private static ArmorBreak I;

    /// <summary>
    /// 是否是配置中的破防副本、王国战
    /// </summary>
    private static bool configInit
    {
        get
        {
            // Only PVE fights qualify; the cast below depends on this check, since a PVE fight is
            // expected to carry a FightStartPve.
            if (!GameInfo.fightSType.isPve) { return false; }
            FightStartPve typ = GameInfo.fightSType.fightStartType as FightStartPve;
            // A PVE fight qualifies when it has a boss or is the wild-boar copy; any other fight
            // never creates the singleton, so OnBreak does nothing there.
            if (!typ.curFight.haveBoss && !GameInfo.fightSType.isWildBoarCopy) { return false; }
            return true;
        }
    }

    /// <summary>
    /// 预加载资源触发
    /// </summary>
    public static void Init()
    {
        // Init is idempotent: a second call in the same fight keeps the existing instance and does
        // not queue the asset again.
        if (I != null) { return; }
        if (!configInit) { return; }
        I = new ArmorBreak();
        I.ResourcesPrepared();
    }

    /// <summary>
    /// 破防触发
    /// </summary>
    /// <param name="r">被破防对象</param>
    public static void OnBreak(RoleBase r)
    {
        if (I == null) { return; }
        I._OnBreak(r);
    }

    /// <summary>
    /// 移除触发
    /// </summary>
    public static void Destroy()
    {
        if (I == null) { return; }
        I._Destroy();
    }

    /// <summary>
    /// 破防执行
    /// </summary>
    /// <param name="r"></param>
    private void _OnBreak(RoleBase r)
    {
        //出破防特效
        AppearEff(r);
        //镜头
        CameraOnBreak(r);
        //关闭破防特效
        BaseISingleton<DelayActionManager>.I.DelayAction(EndArmorBreak, TIME_HOLD, true);
    }

    /// <summary>
    /// 关闭破防效果
    /// </summary>
    private void EndArmorBreak()
    {
        // Restores normal speed after CameraOnBreak set it to ZOOM. This sets the scale to 1, not
        // to any earlier value.
        Time.timeScale = 1;
        //镜头
        CameraManager.I.EndArmorBreak();
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    private void ResourcesPrepared()
    {
        GameInfo.AddPreparation(EFF_ASSET_KEY, EFF_ASSET_NAME);
    }

    /// <summary>
    /// 绑定EFF
    /// </summary>
    /// <param name="r">破防角色</param>
    private void AppearEff(RoleBase r)
    {
        Vector3 position = r.m_transform.position;
        // The effect is instantiated once on the first break and then reused, so later breaks only
        // move it and replay it.
        if (eff == null)
        {
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>(EFF_ASSET_KEY, EFF_ASSET_NAME);
            eff = GameObject.Instantiate(prefab).GetComponent<Transform>();
            effPs = eff.gameObject.GetComponent<ParticleSystem>();
        }
        eff.position = position;
        eff.gameObject.SetActive(true);
        // Clear before Play so particles left over from an earlier break do not carry into the new
        // one.
        effPs.Clear();
        effPs.Play(true);
    }

    /// <summary>
    /// 破防镜头
    /// </summary>
    private void CameraOnBreak(RoleBase r)
    {
        // Global time scale, so everything runs at 0.3x. For example, a 1 second animation takes
        // about 3.3 real seconds.
        Time.timeScale = ZOOM;
        CameraManager.I.SetCamera(CameraType.ArmorBreak, r);
    }

    private void _Destroy()
    {
        if (eff != null)
        {
            GameObject.Destroy(eff.gameObject);
        }
        // Clearing the instance lets the next Init in a later fight build a fresh one.
        I = null;
    }
}
