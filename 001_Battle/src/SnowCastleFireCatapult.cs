using UnityEngine;
using Battle;
using UniRx;

/// <summary>
/// 火力烙迫机
/// </summary>
public class SnowCastleFireCatapult : RoleBase {
    
	/// <summary>
	/// 3号场景buff针对火力烙迫机
	/// </summary>
	public static bool I = false;
    bool isSetCamera = false;
    public SnowCastleFireCatapult()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        _canInitPos = true;

        animator = gameObject.GetComponentInChildren<Animator>();
        defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
        animatorController = gameObject.GetComponentInChildren<RoleAnimatorContrl>();
        this.ProcessApplyRootMotion();


        _collider = gameObject.GetComponent<Collider2D>();

        fight = Camera.main.GetComponent<FightEntrance>();

        m_rigidbody2d.gravityScale = 3;

        // Read after the assignment, so the cached gravity scale is always 3 for this enemy.
        m_rig_gravityScale = m_rigidbody2d.gravityScale;

        originalInfo.animator = animator;
        //身体碰撞盒
        if (!IsRide)
        {
            // Riding roles skip these lookups and keep whatever triggers originalInfo already
            // holds.
            originalInfo.bodyTrigger = transform.Find("BodyTrigger").gameObject;
        }
        if (originalInfo.bodyTrigger != null && _collider != null)
        {
            // After this block the solid box and the trigger box share the same offset and size,
            // so the trigger covers exactly the body's outline.
            BoxCollider2D body1 = _collider as BoxCollider2D;
            BoxCollider2D body2 = originalInfo.bodyTrigger.GetComponent<BoxCollider2D>();
            body1.isTrigger = false;
            body2.isTrigger = true;
            body2.offset = body1.offset;
            body2.size = body1.size;
        }
        //受击碰撞盒
        if (!IsRide)
        {
            originalInfo.hurtTrigger = transform.Find("HurtTrigger").gameObject;
        }

        InitAI();

        this.InitFindArm();
        this.InitLead();
    }

    protected override void Start()
    {
        this.initCallPos();
    }

    public override void initCallPos()
    {
        if (Boss_SnowCastle.I != null)
        {
            Boss_SnowCastle.I.setHurtTrigger(false);
            // A draw below 50 puts it left of the boss facing right; otherwise it goes right,
            // facing left. With the boss at x=20 that gives x=10 or x=30, keeping its own y and
            // using the enemy depth GameInfo.emenyZ.
            RandomFloat rAtk1 = new RandomFloat(0, 100);
            if (rAtk1.data < 50)
            {
                Vector3 pos1 = new Vector3(Boss_SnowCastle.I.transform.position.x - 10, gameObject.transform.position.y, GameInfo.emenyZ);
                gameObject.transform.position = pos1;
                SetFace("right");
            }
            else
            {
                Vector3 pos1 = new Vector3(Boss_SnowCastle.I.transform.position.x + 10, gameObject.transform.position.y, GameInfo.emenyZ);
                gameObject.transform.position = pos1;
                SetFace("left");
            }
        }
    }
    private void OnEnable()
    {
        AtkTip.AddAtkTip(this);
    }

    private void OnDisable()
    {
        AtkTip.RemoveAtkTip(this);
    }

	protected override void OnChangeAction(AIChangeVo vo)
    {
    }

	public virtual void FaceArm2()
    {

    }

    public override void Forward()
    {
    }

    protected void Show()
    {
        Shake(1f);
        SetStutus("Show", 0);
        // Calls OnRandomTimeEnd by name one second after the shake and the Show status.
        Invoke("OnRandomTimeEnd", 1f);
    }

    public override bool canLockCameraAfterStart
    {
        get
        {
            return false;
        }
    }

    public override void Walking2()
    {
    }

    public override void DeathAction(bool playAnim)
    {
        // The boss becomes hittable again as soon as the catapult dies, if the boss still
        // exists.
        if (Boss_SnowCastle.I != null)
            Boss_SnowCastle.I.setHurtTrigger(true);
        base.DeathAction(playAnim);
    }

    public override void removeEnemy()
    {
        // 销毁
        GameObject.Destroy(this.gameObject);
        // Destroy only takes effect at the end of the frame, so these flags are still cleared
        // after the call.
        I = false;
        Boss_SnowCastle.hasCatapult = false;
    }

}
