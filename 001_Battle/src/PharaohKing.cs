/*
 * Drives a boss that reveals itself through a separate intro object and then chooses its own idles
 * and attacks. KingInit waits for the camera tween and for the intro's init flag, shows the boss,
 * and polls the intro's remove flag to destroy it. Each AI request reaches OnChangeAction, which
 * either idles through Stay plus a timed OnRandomTimeEnd, or attacks with a random skill or a
 * normal attack; three idles in a row force an attack. When health falls to the hpPro share, the
 * boss turns weak once: it plays Change, uses Idle2 and a different skill set, and takes hits on
 * its whole body instead of its hands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UniRx;
using UnityEngine;

public class PharaohKing : RoleBase
{
    /// <summary>
    /// Static, so every instance shares it: ResetAI sets it true and the weak transformation sets
    /// it false.
    /// </summary>
    public static bool IsPharaoh = false;

    [SerializeField]
    private GameObject LHrut;

    [SerializeField]
    private GameObject LHand;

    [SerializeField]
    private GameObject RHrut;

    [SerializeField]
    private GameObject Rhand;

    [SerializeField]
    private GameObject HHrut;

    /// <summary>
    /// True for 1.5 seconds after Skill2 is cast, driven by Skill2Hurt.
    /// </summary>
    public bool IsStealthHurt;

    /// <summary>
    /// Set once health reaches hpPro and never cleared here; it switches the idle state, idle
    /// length, skill pool and hit part.
    /// </summary>
    private bool IsWeak;

    /// <summary>
    /// True while Change plays; it blocks AI actions and selection until ChangeTime clears it.
    /// </summary>
    private bool IsChange;

    /// <summary>
    /// False until the first AI request, which runs the opening idle instead of a normal action.
    /// </summary>
    private bool isSetCamera;

    private Animator anAnubis;

    private PharaohKing_init anubis;

    private bool Isfrst;

    /// <summary>
    /// Counts idles since the last attack decision; at 3 the next request is turned into an attack.
    /// </summary>
    private int stayNum;

    private float hpPro = 4f / 10f;

    /// <summary>
    /// Delay before the next AI step after an idle; Stay rerolls it before each use.
    /// </summary>
    private float hxdtime = 4.6f;

    [SerializeField]
    private GameObject tx;

    private GameObject roleinit;

    private int u;

    /// <summary>
    /// Limits ChangeWeak to one run, whether Hurt or AttackEnd reaches it.
    /// </summary>
    private bool IsChangeWeak;

    public override bool realSteelBody
    {
        get
        {
            return true;
        }
    }

    protected override bool IsAppearHold
    {
        get
        {
            return true;
        }
    }

    public override bool canSelected => !IsChange;

    protected override void Awake()
    {
        // Builds the intro object before base setup, so anAnubis and anubis are already set when
        // the base runs.
        InitAubis();
        base.Awake();
    }

    private void InitAubis()
    {
        UnityEngine.Object bundleAsset = LoadManager.GetBundleAsset<GameObject>("fight/role", "b_kinginit");
        roleinit = (GameObject)UnityEngine.Object.Instantiate(bundleAsset);
        // The intro sits at a fixed point, mirrored on x, with its animator frozen and all
        // particles stopped and cleared, inactive ones included, so nothing plays until KingInit
        // sets its speed to 1.
        roleinit.transform.position = new Vector3(5.5f, 1f, 0f);
        roleinit.transform.localScale = new Vector3(-1f, 1f, 1f);
        anAnubis = roleinit.GetComponentInChildren<Animator>();
        anubis = roleinit.GetComponentInChildren<PharaohKing_init>();
        anAnubis.speed = 0f;
        ParticleSystem[] componentsInChildren = roleinit.GetComponentsInChildren<ParticleSystem>(includeInactive: true);
        foreach (ParticleSystem particleSystem in componentsInChildren)
        {
            particleSystem.Stop();
            particleSystem.Clear();
        }
    }

    public override void InitData(FightRoleVo roleVo)
    {
        _isParted = true;
        // The frozen animator and zero-scaled skeleton keep the boss hidden and still until
        // KingInit restores scale 1.
        animator.speed = 0f;
        _skeletonAn = base.gameObject.GetComponentInChildren<SkeletonMecanim>();
        _skeletonAn.transform.localScale = new Vector3(0f, 0f, 0f);
        base.InitData(roleVo);
    }

    private IEnumerator KingInit()
    {
        FightPause.onPauseHandle += OnPauseInAppear;
        AppearManager.BossAppear(this);
        while (CameraManager.I.isTweenToAnimator)
        {
            yield return null;
        }
        anAnubis.speed = 1f;
        AnimatorUnScaledTime.Add(roleinit);
        // Waits for the intro's init flag, which only PharaohKing_init.Init sets.
        while (!anubis.init)
        {
            yield return null;
        }
        UniRx.CompositeDisposable disposables = new UniRx.CompositeDisposable();
        // Polls every frame for the intro's remove flag; on it the intro is destroyed and the
        // subscription cleared, and the subscription also ends with the boss object.
        UniRx.Observable.EveryUpdate().Subscribe(delegate
        {
            if (anubis.remove)
            {
                UnityEngine.Object.Destroy(roleinit);
                disposables.Clear();
            }
        }).AddTo(disposables)
            .AddTo(base.gameObject);
        _skeletonAn.transform.localScale = new Vector3(1f, 1f, 1f);
        bloodTrack.SetEnabled2(ib: false);
        SetHideAndAppear(true, true);
        AnimatorUnScaledTime.Add(base.gameObject);
        // Stays false during the appear; AppearEnd sets it back to true.
        Data.isZoomAppear = false;
    }

    protected override void AppearEnd()
    {
        AnimatorUnScaledTime.Remove(base.gameObject);
        Data.isZoomAppear = true;
        base.AppearEnd();
    }

    protected override IEnumerator AppearHold()
    {
        // Nested, so the appear hold lasts until KingInit completes.
        yield return StartCoroutine(KingInit());
    }

    public override void StartSelet(bool isOnlyAppear = true)
    {
        if (!Pause)
        {
            base.StartSelet(isOnlyAppear);
        }
    }

    public override void ResetAI()
    {
        // With no attack or idle AI the handlers are unhooked; otherwise the Pharaoh AI is loaded
        // and the handlers are assigned, replacing any earlier ones.
        if (AI == AIAtkType.None && base.AIIdle == AIIdleType.None)
        {
            aiManager.onChangeStatus -= OnChangeAction;
            aiManager.isAttacking -= base.IsAttacking;
        }
        else
        {
            aiManager.SetData(AIAtkType.Pharaoh, base.AIIdle);
            aiManager.onChangeStatus = OnChangeAction;
            aiManager.isAttacking = base.IsAttacking;
        }
        IsPharaoh = true;
    }

    protected override void OnChangeAction(AIChangeVo vo)
    {
        // Acts only when alive, not hurt, frozen, stunned, transforming or starting, with control
        // allowed, a non-null request, and any leader agreeing.
        if (!IsDie && !IsInDie && !IsHurt && !realIsFreeze && !IsChange && vo != null && GetStateType(RoleStateType.Control) && !isInStartAnimation && !(allStunTime > 0f) && (!(leader != null) || leader.BefortAction()))
        {
            curAiCvo = vo;
            string text = string.Empty;
            isRepeatAi = false;
            disNeedBack = 0f;
            CancelAIInvoke();
            // The first request ignores its type: it scales blood displays, and 0.12 s later
            // OnRandomTimeEnd runs the Start idle.
            if (!isSetCamera)
            {
                GameInfo.SetAllBloodlocalScale(15);
                isSetCamera = true;
                Isfrst = true;
                Invoke("OnRandomTimeEnd", 0.12f);
            }
            else
            {
                // Example: after three Stay results stayNum is 3, so this request attacks whatever
                // its type.
                if (stayNum >= 3)
                {
                    curAiCvo.type = AIChangeType.AttackCur;
                }
                switch (curAiCvo.type)
                {
                    case AIChangeType.Stay:
                        Stay();
                        // Stay has just rerolled hxdtime, so this delay uses the new value.
                        Invoke("OnRandomTimeEnd", hxdtime);
                        break;
                    case AIChangeType.AttackCur:
                        {
                            text = curAtk.state;
                            // Normal attack index 0, 1 or 2; the int overload excludes 3.
                            int num = UnityEngine.Random.Range(0, 3);
                            stayNum = 0;
                            if (text != string.Empty)
                            {
                                float value = UnityEngine.Random.value;
                                // When not weak, half the requests try a skill; when weak, all do.
                                // The second roll picks by up to 0.33, up to 0.63, or above: for
                                // example, 0.5 gives Skill2, or Skill4 when weak.
                                if (value <= 0.5f || IsWeak)
                                {
                                    value = UnityEngine.Random.value;
                                    if (IsWeak)
                                    {
                                        if (value <= 0.33f)
                                        {
                                            text = "Skill3";
                                        }
                                        else if (value > 0.33f && value <= 0.63f)
                                        {
                                            text = "Skill4";
                                        }
                                        else
                                        {
                                            text = "Skill6";
                                        }
                                    }
                                    else if (value <= 0.33f)
                                    {
                                        text = "Skill1";
                                    }
                                    else if (value > 0.33f && value <= 0.63f)
                                    {
                                        text = "Skill2";
                                    }
                                    else
                                    {
                                        text = "Skill5";
                                    }
                                    if (GetCanSkill(text))
                                    {
                                        ClickButtonSkill(text);
                                        if (text == "Skill2")
                                        {
                                            StartCoroutine("Skill2Hurt");
                                        }
                                    }
                                    else
                                    {
                                        // A weak boss that cannot cast idles for 2.95 s instead of
                                        // attacking; break leaves the switch.
                                        if (IsWeak)
                                        {
                                            StayAI();
                                            break;
                                        }
                                        ControllerNormalAttack(num, 0);
                                    }
                                }
                                else
                                {
                                    ControllerNormalAttack(num, 0);
                                }
                            }
                            else
                            {
                                ChangeAI();
                            }
                            break;
                        }
                }
            }
        }
    }

    public override void Hurt(HurtVo _hurt, RoleBase _role)
    {
        base.Hurt(_hurt, _role);
        // Checked after base damage; if an attack or skill status is running, the change waits for
        // AttackEnd.
        if (_data.hp / _data.maxHp <= hpPro && !IsWeak)
        {
            IsWeak = true;
            if (!curretStuts.Contains("Attack") && !curretStuts.Contains("Skill"))
            {
                ChangeWeak();
            }
        }
    }

    public override void AttackEnd()
    {
        base.AttackEnd();
        if (IsWeak && !IsChangeWeak)
        {
            ChangeWeak();
        }
    }

    private void ChangeWeak()
    {
        IsChange = true;
        IsChangeWeak = true;
        // Lowers the head hit part by 3.5 units and disables both arm hit parts, matching
        // getAtkPart's weak branch.
        HHrut.transform.position = new Vector3(HHrut.transform.transform.position.x, HHrut.transform.position.y - 3.5f, HHrut.transform.position.z);
        RHrut.SetActive(value: false);
        LHrut.SetActive(value: false);
        IsPharaoh = false;
        SetStatusNow("Change");
        // ChangeTime ends the transformation 4.56 s later.
        Invoke("ChangeTime", 4.56f);
    }

    private void ChangeTime()
    {
        // If the boss died meanwhile, IsChange stays true and no further AI step is scheduled.
        if (!IsDie)
        {
            IsChange = false;
            animator.CrossFadeInFixedTime("Idle2", 0f, 0, 0f);
            curretStuts = "Idle2";
            CancelInvoke("ChangeTime");
            StayAI();
        }
    }

    public override void Stay()
    {
        if (IsWeak)
        {
            SetStutus("Idle2");
            // Weak idles last 1 to 2.8 s, normal ones 1 to 3 s.
            hxdtime = UnityEngine.Random.Range(1f, 2.8f);
        }
        else
        {
            SetStutus("Idle");
            hxdtime = UnityEngine.Random.Range(1f, 3f);
        }
        stayNum++;
    }

    /// <summary>
    /// Facing requests are ignored, so the boss keeps its orientation.
    /// </summary>
    public override void SetFace(string face = "right")
    {
    }

    protected override void OnRandomTimeEnd()
    {
        // First-run branch: sets Start, idles, and 1 s later returns here to hand the request back
        // to the AI manager.
        if (Isfrst)
        {
            curretStuts = "Start";
            Stay();
            Isfrst = false;
            Invoke("OnRandomTimeEnd", 1f);
        }
        else
        {
            aiManager.OnCompleteChange(curAiCvo);
        }
    }

    private void StayAI()
    {
        Invoke("OnRandomTimeEnd", 2.95f);
    }

    public void SetRolePosition(GameObject _obj)
    {
        // Places the object 3 units right of the boss at height 6, keeping its z; a boss at x 2
        // gives (5, 6, z).
        _obj.transform.position = new Vector3(base.transform.position.x + 3f, 6f, _obj.transform.position.z);
    }

    public override GameObject getAtkPart(RoleBase atker)
    {
        if (IsWeak)
        {
            return base.gameObject;
        }
        // An attacker at or right of the boss's x is met by Rhand; for example, an attacker at 4
        // and a boss at 1 gives Rhand.
        if (atker.transform.position.x >= base.transform.position.x)
        {
            return Rhand;
        }
        return LHand;
    }

    private IEnumerator Skill2Hurt()
    {
        IsStealthHurt = true;
        yield return new WaitForSeconds(1.5f);
        IsStealthHurt = false;
    }

    public override bool CanSetStutus(string _curent)
    {
        // Every status change is accepted.
        return true;
    }
}
