/*
 * Plays one Skill1 attack against the first opponent and destroys itself when the attack ends.
 * With a skeleton renderer, InitData applies the skin and parks the role at x 9999, and the next
 * FixedUpdate moves it back. Start and LateUpdate are left empty, so base logic there does not
 * run.
 */
using Battle;
using Spine.Unity;
using UnityEngine;

public class Ride_Role : Role
{
    [SerializeField]
    private SkeletonRenderer skeletonRenderer;

    private Vector3 initPos;

    private bool isInitPos = true;

    protected override void Awake()
    {
        IsRide = true;
        base.Awake();
        skeletonRenderer = base.gameObject.GetComponentInChildren<SkeletonRenderer>();
    }

    protected override void Start()
    {
    }

    public override void InitData(FightRoleVo roleVo)
    {
        SetTag(roleVo.type == "enemy" ? "Enemy" : "Friend");
        _data = roleVo;
        SetNpcSkill(string.Empty);
        InitCustomSMBs();
        if (skeletonRenderer != null)
        {
            isInitPos = false;
            skeletonRenderer.skeleton.SetSkin(_data.spineSkin);
            skeletonRenderer.skeleton.SetSlotsToSetupPose();
            initPos = m_transform.position;
            m_transform.position = new Vector3(9999f, 0f, 0f);
        }
    }

    public void SetNpcSkill(string key = "")
    {
        // Locks onto the first opponent stage object, or onto no target when there are none.
        IHit enemy = GetEnemy();
        if (enemy != null)
        {
            lockTargets = new IHit[1] { enemy };
        }
        else
        {
            lockTargets = new IHit[0];
        }
        curAtk = _data.skills["Skill1"];
        SetStutus("Skill1");
    }

    private IHit GetEnemy()
    {
        if (GameInfo.OpponentStageObjects.All.Count >= 1)
        {
            return GameInfo.OpponentStageObjects.All[0];
        }
        return null;
    }

    public override void AttackEnd()
    {
        Object.Destroy(base.gameObject);
    }

    protected override void FixedUpdate()
    {
        if (!isInitPos)
        {
            isInitPos = true;
            m_transform.position = initPos;
        }
        // Records the current x on every physics step.
        xLast = m_transform.position.x;
    }

    protected override void LateUpdate()
    {
    }
}
