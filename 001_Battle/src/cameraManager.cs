/*
 * Keeps a battle camera framed on a list of tracked transforms. It moves the camera's x to their
 * midpoint and resizes its orthographic size or field of view to fit their spread. That size is
 * clamped between per-mode minimum and maximum values, and the position is clamped between two
 * scene-border markers. SetCamera applies a preset for each CameraType, which refills the tracked
 * list and sets size limits, position locks and flags. Each frame OnUpdate runs FindLR,
 * SetCameraPos and SetCamerasField in that order, writing a smoothed state (curCameraData) and a
 * target state (endCameraData). Moving roles call UpdateOnRole to join, leave or be clamped to the
 * camera border, and teaching targets are moved to a separate layer shown by a second camera.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using UniRx;

public class CameraManager : M.BaseISingleton<CameraManager> {

    /// <summary>
    /// Default minimum and maximum view size for ordinary fights; Awake, DieEnd and FightResult
    /// apply this pair again.
    /// </summary>
    private const float FIELD_MIN = 14f;

    private const float FIELD_MAX = 17.3f;

    /// <summary>
    /// Smaller size used as the default boss-fight minimum and for ladder or tower results.
    /// </summary>
    private const float FIELD_MIN_BOSS = 12f;

    /// <summary>
    /// Inset taken off each side of the widest allowed view when computing leftXBorder and
    /// rightXBorder, so a unit counts as outside the camera slightly before it reaches the visible
    /// edge.
    /// </summary>
    private const float BORDER_DIS = 0.8f;

    /// <summary>
    /// Multipliers on minWidth that place the tower-defense scene borders at -1.05 and +0.87
    /// widths; e.g. minWidth 40 gives borders at -42 and 34.8.
    /// </summary>
    public const float RATIO_L_BORDER_TOWER = 1f + 0.05f;

    public const float RATIO_R_BORDER_TOWER = 1f - 0.13f;

    /// <summary>
    /// In multi-fight mode the right border is placed two minimum widths to the right of the
    /// existing left border.
    /// </summary>
    public const float RATIO_R_BORDER_MORE_FIGHT = 1f * 2f;

    /// <summary>
    /// A tracked unit whose role data carries a JSON cameraLimit. The camera centre is capped so
    /// this unit stays at least leftLimit of the view width from the left edge (see
    /// CameraPosInTargetLimit).
    /// </summary>
    private class TargetLimit {
        public float leftLimit;
        public Transform tf;
        public TargetLimit(Transform _tf, string json) {
            var jdata = LitJson.JsonMapper.ToObject(json);
            tf = _tf;
            // The IDictionary cast provides a key test. Without a "leftLimit" key the value stays
            // 0, which caps the camera at unit x plus half the width, so the unit may sit right at
            // the left edge.
            if (((IDictionary)jdata).Contains("leftLimit")) {
                leftLimit = float.Parse(jdata["leftLimit"].ToString());
            }
        }
    }

    // 相机参数
    private class CameraData {
        // 相机位置
        public Vector3 pos;
        // 视野范围
        private float _field;
        // 视野最小
        private float _fieldMin;
        // 视野最大
        private float _fieldMax;

        public float leftXScene = float.NegativeInfinity;

        public float rightXScene = float.PositiveInfinity;

        public float field {
            get { return _field; }
            set {
                _field = value;
            }
        }

        public float fieldMin {
            get { return _fieldMin; }
            set {
                _fieldMin = value;
            }
        }

        public float fieldMax {
            get { return _fieldMax; }
            set {
                _fieldMax = value;
            }
        }

        /// <summary>
        /// All three widths use the orthographic conversion, even when the camera is perspective.
        /// </summary>
        public float width { get { return Field2WidthInOrthographic(_field); } }
        public float widthMin { get { return Field2WidthInOrthographic(_fieldMin); } }
        public float widthMax { get { return Field2WidthInOrthographic(_fieldMax); } }
        /// <summary>
        /// The borders come from widthMax, not the current width. For example, with pos.x 0,
        /// fieldMax 17.3 and a 16:9 full-width viewport, widthMax is about 61.5 and the borders are
        /// about ±29.96.
        /// </summary>
        public float leftXBorder { get { return pos.x - widthMax / 2 + BORDER_DIS; } }
        public float rightXBorder { get { return (pos.x + widthMax / 2 - BORDER_DIS); } }
    }

    /// <summary>
    /// When true, each OnUpdate moves position and size only a fraction (ratioX, ratioField) toward
    /// the target. FightResult clears it so the camera snaps.
    /// </summary>
    [NonSerialized]
    public bool isTween = true;

    // 真在屏幕中需要显示到的对象
    private List<Transform> listNeedShow = new List<Transform>();

    // 左右移动比例
    private float ratioX = 0.1f;

    // 视角缩放比例
    private float ratioField = 0.1f;

    // 左右边界时右边多出未显示的
    private float ratioFront = 1f;

    // 场景层级倍率
    private float ratioFar0 = 0.4f;
    private float ratioFar1 = 0.65f;
    private float ratioFar2 = 0.85f;
    private float ratioFar3 = 0.95f;

    // 当前参数
    private CameraData curCameraData = new CameraData();

    // 目标参数
    private CameraData endCameraData = new CameraData();

    // 锁死坐标轴
    private float posLock = float.PositiveInfinity;

    /// <summary>
    /// Both are assigned in Awake, and most methods below read them without a null check.
    /// </summary>
    private Camera camera;
    private Transform tf;

    /// <summary>
    /// Scene-edge markers assigned by SetBorder. They are deactivated there but their positions are
    /// still read for every clamp, so SetBorder must run before SetCameraPos or the tower presets.
    /// </summary>
    private Transform borderLeft;
    private Transform borderRight;

    private Vector3 posEnd;
    private float fieldEnd;

    /// <summary>
    /// While true, AddShowTarget ignores new units so a focus preset keeps only its chosen unit.
    /// The Transform overload can bypass this with igLock.
    /// </summary>
    private bool lockAddRole = false;

    [System.NonSerialized]
    public SceneDepth[] bgFar;

    /// <summary>
    /// Y that SetCameraPos writes into the camera position every time; boss presets and FightResult
    /// change it.
    /// </summary>
    private float defaultY = 0;

    /// <summary>
    /// Last preset applied; FightResult disables the border clamp in SetCameraPos.
    /// </summary>
    private CameraType curType;
    private GameObject layerAnimator;

    /// <summary>
    /// Parent saved before reparenting under LayerAnimator, and restored by ResumeCameraAnimator.
    /// </summary>
    private Transform originalParent;

    private Animator an;

	/// <summary>
	/// Gates UpdateOnRole and IsLimitInCamera; while false, moving roles neither join the list nor
	/// get clamped.
	/// </summary>
	[HideInInspector]
    public bool isLimitBorder = false;

    /// <summary>
    /// Extra camera that is active only while teachTargetData holds entries.
    /// </summary>
    [SerializeField]
    private Camera cameraTeach;

    /// <summary>
    /// True only during the one-second blend from the live camera into the animator's first pose.
    /// </summary>
    public bool isTweenToAnimator { get; private set; }

    /// <summary>
    /// While true, OnUpdate skips tracking so the Animator owns the camera transform.
    /// </summary>
    public bool usingCameraAnimator { get; private set; }

    /// <summary>
    /// Starts as true and each rule can only clear it. For example, in tower defense or tower rune
    /// only the player's controlled role may lock, and any enemy is refused when isCameraLockEnemy
    /// is off.
    /// </summary>
    public static bool RoleCanLockInCamera(bool isMySide, bool isMyControlRole) {
        bool canLock = true;
        if (GameInfo.fightSType.isTowerDefense && !isMyControlRole)
            canLock = false;
        if (GameInfo.fightSType.isTowerRune && !isMyControlRole)
            canLock = false;
        if (!GameInfo.isCameraLockEnemy && !isMySide)
            canLock = false;
        return canLock;
    }

    /// <summary>
    /// Plays "Appear" for 0.001 s to sample the clip's starting local position and size, then
    /// restores the live pose. Over one unscaled second it tweens toward that sample while the
    /// parent layer slides to point. It then replays the clip and polls each frame until
    /// normalizedTime reaches 1, at which point it calls ResumeCameraAnimator.
    /// </summary>
    public void CameraAnimatorInAppear(string animatorName, Vector3 point) {
        usingCameraAnimator = true;
        isTweenToAnimator = true;

        Vector3 posOri = tf.position;
        float fieldOri = curField;
        originalParent = tf.parent;

        // The temporary parent carries the world offset to point, so the animator's local-space
        // motion plays relative to the boss.
        layerAnimator = new GameObject("LayerAnimator");
        layerAnimator.transform.SetParent(M.BaseISingleton<Battle.InGameManager>.I.transform, false);
        layerAnimator.transform.position = posOri;

        tf.SetParent(layerAnimator.transform);
        an = GetComponent<Animator>();
        if (an == null)
            an = this.gameObject.AddComponent<Animator>();
        an.runtimeAnimatorController = LoadManager.GetBundleAsset<RuntimeAnimatorController>("fight/appear_an", animatorName);

        // Unscaled time lets the clip and the tweens (SetUpdate(true)) run even when time scale is
        // paused or slowed.
        an.updateMode = AnimatorUpdateMode.UnscaledTime;
        an.Play("Appear");
        an.Update(0.001f);
        Vector3 pos = tf.localPosition;
        float field = curField;
        // Disabling the animator after sampling stops it from overwriting the transform while the
        // blend tweens run.
        an.enabled = false;

        float dur = 1f;

        tf.position = posOri;
        SetField(fieldOri);
        Vector3 targetPos = point;
        // Keeps the layer's own z so only x and y travel toward point.
        targetPos.z = layerAnimator.transform.position.z;
        layerAnimator.transform.DOMove(targetPos, dur).SetUpdate(true).SetEase(Ease.Linear);
        this.gameObject.transform.DOLocalMove(pos, dur).SetUpdate(true).SetEase(Ease.Linear);
        // Tweens the captured fieldOri local, and SetField pushes every step to the main and child
        // cameras. SetTarget lets DOTween.Kill(gameObject) stop this tween.
        DOTween.To(() => {
            return fieldOri;
        }, x => {
            fieldOri = x;
        }, field, dur).SetUpdate(true).SetEase(Ease.Linear).OnUpdate(() => {
            SetField(fieldOri);
        }).OnComplete(() => {
            an.enabled = true;
            an.PlayInFixedTime("Appear");
            an.Update(0.01f);
            isTweenToAnimator = false;

            // The subscription clears itself through this container once the clip finishes, and
            // AddTo(gameObject) also ends it if the camera is destroyed.
            CompositeDisposable disposables = new CompositeDisposable();
            Observable.EveryUpdate().Subscribe(x => {
                if(an.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
                    disposables.Clear();
                    ResumeCameraAnimator();
                }
            }).AddTo(disposables).AddTo(this.gameObject);
        }).SetTarget(this.gameObject);
    }

    /// <summary>
    /// Leaves animator mode: removes the Animator, kills tweens whose target is this gameObject and
    /// returns the camera to its saved parent. After this, OnUpdate resumes tracking.
    /// </summary>
    public void ResumeCameraAnimator() {

        usingCameraAnimator = false;
        UnityEngine.GameObject.Destroy(an);
        DOTween.Kill(this.gameObject);
        tf.SetParent(originalParent.transform);
    }

    /// <summary>
    /// Snapshot written by the ArmorBreak preset and read by EndArmorBreak, so EndArmorBreak relies
    /// on ArmorBreak having run first.
    /// </summary>
    private List<Transform> listSaveNeedShow;

    private float minSave;
    private float maxSave;
    private bool lockSave;

    /// <summary>
    /// Re-adds the saved units with igLock set, because lockAddRole is still true from ArmorBreak.
    /// The saved lock state is restored only after the re-adding.
    /// </summary>
    public void EndArmorBreak() {
        if (GameInfo.isFightEnd)
            return;
        CleanShowTarget();
        foreach (var item in listSaveNeedShow) {
            AddShowTarget(item, true);
        }
        SetCameraSize(minSave, maxSave);
        lockAddRole = lockSave;
    }

	/// <summary>
	/// For the BossAppear, BossFight, DieStart and ArmorBreak cases, ps[0] must be a RoleBase.
	/// Limits are set through SetCameraSize and are picked up by the next SetCamerasField.
	/// </summary>
	private void CameraConfig(CameraType type, params object[] ps)
    {
        curType = type;
		switch (type)
		{
			// Picks one fixed size per fight mode, and the first matching branch wins: tower rune
			// and tower defense 16.8, siege 16.6, the listed copy bosses 13 or 12, ladder and
			// tower 13. Any other mode keeps 14–17.3.
			case CameraType.BefortStartFight:
                posLock = float.PositiveInfinity;
                float min = FIELD_MIN;
                float max = FIELD_MAX;
                if (GameInfo.fightSType.isTowerRune)
                {
                    min = max = 16.8f;
                }
                else if (GameInfo.fightSType.isTowerDefense)
                {
                    min = max = 16.8f;
                }
                else if (GameInfo.fightSType.isSiege)
                {
                    min = max = 16.6f;
                }
                else if (GameInfo.fightSType.isCopy)
                {
                    var common = GameInfo.fightSType.fightStartCommon;
                    if (common.curFight.bossId == 70030 || common.curFight.bossId == 70045)
                    {
                        min = max = 13;
                    }
                    else if (common.curFight.bossId == 70032)
                    {
                        min = max = FIELD_MIN_BOSS;
                    }
                }
                else if (GameInfo.fightSType.isLadder || GameInfo.fightSType.isTower)
                {
                    min = max = 13;
                }
                // Size must be set first, because the border placement below reads minWidth from
                // the limits just written. For example, siege at 16:9 full width gives minWidth ≈
                // 59.02, so the borders go to ≈ -30.69 and 46.04.
                SetCameraSize(min, max);
                bool isSetBorders = false;
                if (GameInfo.fightSType.isTowerDefense)
                {
                    isSetBorders = true;
                    var pos = borderLeft.position;
                    pos.x = -minWidth * RATIO_L_BORDER_TOWER;
                    borderLeft.position = pos;

                    pos = borderRight.position;
                    pos.x = minWidth * RATIO_R_BORDER_TOWER;
                    borderRight.position = pos;
                }
                else if (GameInfo.fightSType.isTowerRune)
                {
                    isSetBorders = true;
                    var pos = borderLeft.position;
                    pos.x = -minWidth * 1.5f;
                    borderLeft.position = pos;

                    pos = borderRight.position;
                    pos.x = minWidth * 1.5f;
                    borderRight.position = pos;
                }
                else if (GameInfo.fightSType.isSiege)
                {
                    isSetBorders = true;
                    var pos = borderLeft.position;
                    pos.x = -minWidth * 0.52f;
                    borderLeft.position = pos;

                    pos = borderRight.position;
                    pos.x = minWidth * 0.78f;
                    borderRight.position = pos;
                }
                else if (GameInfo.fightSType.isMoreFight)
                {
                    isSetBorders = true;
                    var pos = borderRight.position;
                    pos.x = borderLeft.position.x;
                    pos.x += minWidth * RATIO_R_BORDER_MORE_FIGHT;
                    borderRight.position = pos;
                }
                // SetBorder copies the marker positions into both camera states and hides the
                // markers.
                if (isSetBorders)
                {
                    SetBorder(borderLeft, borderRight);
                }
				break;
            // 战斗开始
			case CameraType.FightStart:
                // The break ends the loop after its first pass, so only the first self-side object
                // is added here.
                for (int i = 0; i < GameInfo.SelfSideStageObjects.All.Count; i++) {
                    var r = GameInfo.SelfSideStageObjects.All[i];
                    AddShowTarget(r);
                    break;
                }

                // Snaps position and size without tweening, so the fight opens already framed.
                FindLR();
                SetCameraPos(false);
                SetCamerasField(false);
				break;
            // boss开场
			case CameraType.BossAppear:
                RoleBase bA = ps[0] as RoleBase;

                // Bosses flagged with cameraAnimator hand the camera to the appear animation and
                // change nothing else here. "B_Dragon" and "B_Snow_Castle" only get a size and
                // keep the current targets.
                if(bA.Data.cameraAnimator) {
                    CameraAnimatorInAppear(bA.Data.name, bA.m_transform.position);
                } else
                if (bA.Data.name == "B_Dragon")
                    SetCameraSize(20f, 20f);
                else if (bA.Data.name == "B_Snow_Castle")
                    SetCameraSize(20f, 20f);
                else
                {
                    // Every other boss gets a fixed size and becomes the only target. Setting
                    // lockAddRole keeps other units from joining during the appearance.
                    switch (bA.Data.name)
                    {
                        case "B_BlackDragon":
                        case "B_BlackDragon_A":
                            SetCameraSize(15f, 15f);
                            defaultY = 1.0f;
                            break;
                        case "B_King":
                            SetCameraSize(15f, 15f);
                            break;
                        case "B_bone_dragon":
                            SetCameraSize(15f, 15f);
                            break;
                        case "B_Iron_Dragon":
                            SetCameraSize(15f, 15f);
                            break;
                        case "B_World_Blue":
                        case "B_World":
                            SetCameraSize(20f, 20f);
                            break;
                        default:
                            SetCameraSize(7.5f, 7.5f);
                            break;
                    }
                    CleanShowTarget();
                    AddShowTarget(bA);
                    isTween = true;
                    // With border limiting off, UpdateOnRole does nothing while the appearance
                    // plays.
                    isLimitBorder = false;
                    lockAddRole = true;
                }
                break;
			// Clears the targets, enables border limiting and allows adding again. Some bosses
			// lock the camera x relative to the boss; e.g. B_Iron_Dragon at x 30 fixes the camera
			// centre at 22.
			case CameraType.BossFight:
                RoleBase bF = ps[0] as RoleBase;
                CleanShowTarget();
                isTween = true;
                isLimitBorder = true;
                lockAddRole = false;
                switch (bF.Data.name)
                {
                    case "B_Dragon":
                        SetCameraSize(20f, 20f);
                        break;
                    case "B_BlackDragon":
                    case "B_BlackDragon_A":
                        LockCameraPos(bF.m_transform.position.x - 2);
                        defaultY = 1.4f;
                        SetCameraSize(17f, 17f);
                        break;
                    case "B_Iron_Dragon":
                        LockCameraPos(bF.m_transform.position.x - 8);
                        defaultY = 1.4f;
                        SetCameraSize(18f, 18f);
                        break;
                    case "B_King":
                        LockCameraPos(bF.m_transform.position.x);
                        SetCameraSize(15f, 15f);
                        break;
                    case "B_World_Blue":
                    case "B_World":
                        SetCameraSize(20f, 20f);
                        break;
                    default:
                        SetCameraSize(FIELD_MIN_BOSS, 13f);
                        break;
                }

                // Only objects flagged canLockCameraAfterStart start tracked; others can join
                // later through UpdateOnRole.
                for (int i = 0; i < GameInfo.SelfSideStageObjects.All.Count; i++) {
                    var r = GameInfo.SelfSideStageObjects.All[i];
                    if (r.canLockCameraAfterStart)
                        AddShowTarget(r);
                }
                break;
            // 死亡准备镜头
			case CameraType.DieStart:
                // "B_zhizhu" leaves the camera untouched. Any other dying role becomes the sole
                // locked target, and the minimum drops to 7.5 so the view can close in, except for
                // the four listed bosses, which keep their size.
                RoleBase dS = ps[0] as RoleBase;
                switch (dS.Data.name)
                {
                    case "B_zhizhu":
                        break;
                    default:
                        CleanShowTarget();
                        AddShowTarget(dS);
                        if(dS.Data.name != "B_Dragon"
                            && dS.Data.name != "B_BlackDragon"
                            && dS.Data.name != "B_King"
                            && dS.Data.name != "B_Snow_Castle")
                            SetCameraSize(7.5f, curCameraData.fieldMax);
                        lockAddRole = true;
                        break;
                }
                break;
            // 死亡镜头结束
			case CameraType.DieEnd:
                // Returns to default size, unlocked x and every self-side role, reopening the list
                // to new units.
                CleanShowTarget();
                lockAddRole = false;
                SetCameraSize(FIELD_MIN, FIELD_MAX);
                posLock = float.PositiveInfinity;
                for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++) {
                    Role r = GameInfo.SelfSideStageObjects.RoleList[i] as Role;
                    AddShowTarget(r);
                }
				break;
			// Snaps without tweening, and SetCameraPos skips the border clamp for this type. It
			// frames living and dead self-side roles, leaving out null, called and backup units.
			case CameraType.FightResult:
                isTween = false;
                isLimitBorder = false;
                CleanShowTarget();
                lockAddRole = false;
                if (GameInfo.fightSType.isLadder || GameInfo.fightSType.isTower) {
                    SetCameraSize(FIELD_MIN_BOSS, FIELD_MIN_BOSS);
                }
                else {
                    SetCameraSize(FIELD_MIN, FIELD_MAX);
                }
                posLock = float.PositiveInfinity;
                defaultY = 0.5f;
                for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++) {
                    Role r = GameInfo.SelfSideStageObjects.RoleList[i] as Role;
                    if (r == null || r.Data.isCall || r.Data.isBackUp)
                        continue;
                    AddShowTarget(r);
                }
                for (int i = 0; i < GameInfo.listRoleDie.Count; i++) {
                    Role r = GameInfo.listRoleDie[i] as Role;
                    if (r == null || r.Data.isCall || r.Data.isBackUp)
                        continue;
                    AddShowTarget(r);
                }
				break;
            // 破甲状态下的镜头锁定
			case CameraType.ArmorBreak:
                // Copies the list (a new List, so the CleanShowTarget below does not empty the
                // snapshot), saves the target size limits and the lock flag, then focuses on the
                // single role.
                RoleBase rb = ps[0] as RoleBase;
                listSaveNeedShow = new List<Transform>();
                listSaveNeedShow.AddRange(listNeedShow);

                minSave = endCameraData.fieldMin;
                maxSave = endCameraData.fieldMax;
                lockSave = lockAddRole;

                CleanShowTarget();
                AddShowTarget(rb);
                SetCameraSize(7.5f, curCameraData.fieldMax);
                lockAddRole = true;
                break;
		}
	}

    /// <summary>
    /// Limits are set before SetCamerasField. Because the list is empty, SetCamerasField applies
    /// fieldMin (14). The SkillZoom component is added here because OnUpdate reads its singleton.
    /// </summary>
    protected override void Awake() 
    {
        base.Awake();
        camera = GetComponent<Camera>();
        tf = camera.transform;

        SetCameraSize(FIELD_MIN, FIELD_MAX);
        SetCamerasField(false);
        defaultY = tf.localPosition.y;
        this.gameObject.AddComponent<SkillZoom>();
    }

    // 左右两端的标尺
    private Transform _showLeft;
    private Transform _showRight;

    // 寻找标尺
    private void FindLR() {
        _showLeft = null;
        _showRight = null;
        listNeedShow.ForEach(gobj => {
            if (gobj == null)
                return;
            if (_showLeft == null)
                _showLeft = gobj;
            if (_showRight == null)
                _showRight = gobj;
            if(_showLeft.position.x > gobj.position.x ) 
                _showLeft = gobj;
            if (_showRight.position.x < gobj.position.x)
                _showRight = gobj;
        });
    }

    // 添加真在镜头边界内的对象
    public void AddShowTarget(IAIRole r) {
        if(lockAddRole)
            return;
        var gobj = r.gameObject.transform;
        if (!listNeedShow.Contains(gobj)) {
            listNeedShow.Add(gobj);

            JudgeAndAddLimitTarget(r);
        }
    }

    // 添加真在镜头边界内的对象
    public void AddShowTarget(Transform tf, bool igLock = false) {
        if (lockAddRole && !igLock)
            return;
        // 如果该对象被锁定则跳过
        var ir = tf.GetComponent<IAIRole>();
        if(!listNeedShow.Contains(tf)) {
            listNeedShow.Add(tf);

            JudgeAndAddLimitTarget(ir);
        }
    }

    /// <summary>
    /// Moves the existing markers, so borderLeft and borderRight must already be assigned, then
    /// reuses the Transform overload.
    /// </summary>
    public void SetBorder(float l, float r) {
        //先改边界
        Vector3 posL = borderLeft.position;
        posL.x = l;
        borderLeft.position = posL;

        Vector3 posR = borderRight.position;
        posR.x = r;
        borderRight.position = posR;

        SetBorder(borderLeft, borderRight);
    }

    /// <summary>
    /// Writes both camera states so cur and end agree at once. The markers are deactivated
    /// afterwards, but their positions stay readable for leftXScene, rightXScene and the clamps.
    /// </summary>
    public void SetBorder(Transform l, Transform r) {
        borderLeft = l;
        borderRight = r;
        curCameraData.leftXScene = l.position.x;
        curCameraData.rightXScene = r.position.x;

        endCameraData.leftXScene = l.position.x;
        endCameraData.rightXScene = r.position.x;

        //添加后移除
        borderLeft.gameObject.SetActive(false);
        borderRight.gameObject.SetActive(false);
    }

    // 忽略边界
    public void BorderIgnore(Transform trf, bool isIgnore = false) {
    }

    /// <summary>
    /// Removing the unit that owns targetLimit also drops the cap, so the camera can move past it
    /// again.
    /// </summary>
    public void SubShowTarget(Transform trf) {
        if (listNeedShow.Contains(trf)) {
            listNeedShow.Remove(trf);
            if (targetLimit != null && trf == targetLimit.tf) {
                targetLimit = null;
            }
        }
    }

    // 清理边界视野内对象
    public void CleanShowTarget() {
        // Also drops targetLimit, since its unit is no longer tracked.
        listNeedShow.RemoveRange(0, listNeedShow.Count);
        targetLimit = null;
    }

    // 预置相机参数
    public void SetCamera(CameraType type, params object[] ps) {
        CameraConfig(type, ps);
    }

    // 设置相机视野
    void SetCameraSize(float min, float max) {
        // Writes both states so the clamp in SetCamerasField and minWidth see the new limits at
        // once. The camera's actual size changes only on the next SetCamerasField.
        curCameraData.fieldMin = min;
        curCameraData.fieldMax = max;

        endCameraData.fieldMin = min;
        endCameraData.fieldMax = max;
    }

    /// <summary>
    /// Any finite x pins the camera centre; PositiveInfinity means follow the targets.
    /// </summary>
    public void LockCameraPos(float x) {
        posLock = x;
    }

    public void LockCameraPos() {
        // Freezes at the last unsmoothed target x.
        posLock = endCameraData.pos.x;
    }

    public void UnLockCameraPos() {
        posLock = float.PositiveInfinity;
    }

    /// <summary>
    /// Traced states: 0 at start; 2 once a "Boom_Car" end has placed the camera; 10 when a single
    /// target remains while at 2. At 10 the "Boom_Car" rule no longer applies.
    /// </summary>
    private int BoomType = 0;
    private static Dictionary<string, int> bmg;
    private static Dictionary<string, int> bmh;

    // 设置相机位置
    void SetCameraPos(bool isTween) {
        // Returns when FindLR found no usable target. A finite posLock overrides the midpoint. Y
        // is forced to defaultY and z keeps the camera's current value.
        if (_showLeft == null)
            return;
        Vector3 pos;
        float x;
        if(float.IsPositiveInfinity(posLock)) {
            if (_showLeft == _showRight) {
                pos = _showLeft.position;
                if(BoomType == 2)
                    BoomType = 10;
            }
            else {
                pos = (_showRight.position + _showLeft.position) / 2;
                // While BoomType is 2 or less, a "Boom_Car" at either end places the camera 7
                // units inside the matching border instead of at the midpoint.
                if(BoomType <= 2) {
                    if(_showRight.name.Contains("Boom_Car")) {
                        pos.x = borderRight.position.x - 7;
                        BoomType = 2;
                    }
                    else if(_showLeft.name.Contains("Boom_Car")) {
                        pos.x = borderLeft.position.x + 7;
                        BoomType = 2;
                    }
                }
            }
            x = pos.x;
            pos = tf.position;
            pos.x = x;
        }
        else {
            pos = tf.position;
            pos.x = posLock;
        }
        pos.y = defaultY;

        // The cap uses endCameraData.width, the field target from the previous SetCamerasField,
        // because the field is updated after the position.
        if(targetLimit != null) {
            pos.x = Mathf.Min(CameraPosInTargetLimit(targetLimit), pos.x);
        }


        // Keeps the centre at least half a minimum width inside each border. For example, borders
        // -30 and 46 with minWidth 59 give a range of [-0.5, 16.5]. When the borders are narrower
        // than minWidth, the Min applied last wins.
        if (curType != CameraType.FightResult) {
            pos.x = Mathf.Max(borderLeft.position.x + minWidth / 2, pos.x);
            pos.x = Mathf.Min(borderRight.position.x - minWidth / 2, pos.x);
        }

        // With ratioX 0.1, a camera at 0 aiming at 10 moves to 1 this call.
        if (isTween)
            curCameraData.pos = Vector3.Lerp(tf.position, pos, ratioX);
        else
            curCameraData.pos = pos;
        // The end state keeps the unsmoothed target, which LockCameraPos() and the border getters
        // read.
        endCameraData.pos = pos;
        tf.position = curCameraData.pos;
    }

    // 设置相机视角
    void SetCamerasField(bool isTween = true) {
        // If no cameras were serialized, they are collected from this object's hierarchy,
        // including this camera itself.
        if (_cameras == null)
            _cameras = gameObject.GetComponentsInChildren<Camera>();
        float field;
        float fieldCur;
        if (camera.orthographic)
        {
            fieldCur = camera.orthographicSize;
        }
        else
        {
            fieldCur = camera.fieldOfView;
        }
        field = fieldCur;
        if (listNeedShow.Count > 0 && _showLeft != null && _showRight != null)
        {
            // Required width is twice the larger distance from the camera x to either end, times a
            // 2.6 margin. For example, ends at -5 and 5 with the camera at 0 give width 26; for
            // 16:9 orthographic that is size ≈ 7.31, which is raised to fieldMin 14.
            float w = Mathf.Max(tf.position.x - _showLeft.position.x, _showRight.position.x - tf.position.x) * 2 * 2.6f;
            field = Width2Field(w);
            field = Mathf.Max(field, curCameraData.fieldMin);
            field = Mathf.Min(field, curCameraData.fieldMax);
        }else{
            // With no usable targets the view relaxes to the minimum size.
            field = curCameraData.fieldMin;
        }
        endCameraData.field = field;

        if (isTween)
            field = Mathf.Lerp(fieldCur, field, ratioField);
        curCameraData.field = field;
        SetField(field);
    }

    /// <summary>
    /// Applies the value to the main camera, then mirrors it to every child camera.
    /// </summary>
    void SetField(float field) {
        if (camera.orthographic)
        {
            camera.orthographicSize = field;
        }
        else
        {
            camera.fieldOfView = field;
        }
        SetCamerasFieldOthers();
    }

    private float curField { get { if (camera.orthographic)
        {
            return camera.orthographicSize;
        }
        else
        {
            return camera.fieldOfView;
        }
    } }

    [SerializeField]
    Camera[] _cameras;

    /// <summary>
    /// Copies projection type and size from the main camera, skipping destroyed entries. _cameras
    /// must be non-null, which SetCamerasField ensures in Awake.
    /// </summary>
    void SetCamerasFieldOthers() {
        for (int i = 0; i < _cameras.Length; i++) {
            if (_cameras[i] == null)
                continue;
            _cameras[i].orthographic = camera.orthographic;
            if (camera.orthographic)
            {
                _cameras[i].orthographicSize = curField;
            }
            else
            {
                _cameras[i].fieldOfView = curField;
            }
        }
    }

    // 目标对视角的限制
    TargetLimit targetLimit = null;
    /// <summary>
    /// The result is unit x minus width × (leftLimit − 0.5). For example, unit x 10, width 40 and
    /// leftLimit 0.7 give 2, so the left edge is at most -18 and the unit sits at least 28 units
    /// (0.7 × 40) from it.
    /// </summary>
    float CameraPosInTargetLimit(TargetLimit limit) {
        return limit.tf.position.x - endCameraData.width * (limit.leftLimit-0.5f);
    }


	/// <summary>
	/// Feeds the camera's x to each depth layer every frame, including frames where tracking is
	/// skipped.
	/// </summary>
	void ViewOtherBg()
	{
        if (bgFar == null)
            return;
		float value = tf.position.x;

		for (int i = 0, j = bgFar.Length; i < j; i++)
		    bgFar[i].OnUpdate(value);
	}

    // 场景最左边位置
    public float leftXScene {
        get { 
            // Reads the marker itself, not CameraData.leftXScene, so moving the marker takes
            // effect immediately.
            return borderLeft.position.x;
        }
    }

    // 场景右边位置
    public float rightXScene {
        get { 
            return borderRight.position.x;
        }
    }

    // 当前位置
    public float leftXBorderCur {
        get { 
            // Border of the smoothed current state, which lags the target while tweening.
            return curCameraData.leftXBorder;
        }
    }

    // 当前Camera的右边界
    public float rightXBorderCur {
        get {
            return curCameraData.rightXBorder;
        }
    }

    // 渲染器左边位置
    public float leftXBorder {
        get { 
            // Returns 0 before Awake has set tf; otherwise the border of the target state.
            if(tf==null)
            {
                return 0f;
            }
            return endCameraData.leftXBorder;
        }
    }

    // 渲染器右边位置
    public float rightXBorder {
        get { 
            if(tf==null)
            {
                return 0f;
            }
            return endCameraData.rightXBorder;
        }
    }

	// 最小可视范围
	public float minWidth { get { return curCameraData.widthMin; } }

    // 视角
    public float endCameraField { get { return endCameraData.field; } }

    /// <summary>
    /// Smoothed size last applied through SetCamerasField.
    /// </summary>
    public float curCameraField { get { return curCameraData.field; } }

    // 当前镜头能视野
    public float curCwidthMax { get { return curCameraData.widthMin; } }

    // 计算无透视抛物线场景的视角和视角长度
    float Field2Width(float _field)
    {
        // Perspective case: takes the half angle, uses the camera z as the distance to the scene
        // plane, scales by aspect, and projects the full width onto the camera's right axis.
        if (!camera.orthographic)
        {
            float tfRange = _field * 0.5f * Mathf.Deg2Rad;
            float aspect = camera.aspect;
            float tFieldDis = tf.position.z * Mathf.Tan(tfRange);
            float tWidthDis = tFieldDis * aspect;
            return Mathf.Abs((tf.right * tWidthDis * 2).x);
        }
        return Field2WidthInOrthographic(_field);
    }
    public static float Field2WidthInOrthographic(float _field)
    {
        // orthographicSize is half the view height, so width = 2 × size × screen aspect × viewport
        // width fraction. For example, 14 at 1920×1080 full width gives ≈ 49.8. It reads
        // Camera.main, not this camera.
        return _field * 2 * (float)Screen.width / Screen.height * Camera.main.rect.width;
    }

    // 计算无透视抛物线场景的视长和视角
    float Width2Field(float width) {
        if (!camera.orthographic)
        {
            float x = width / Mathf.Abs(tf.right.x) / 2;
            float ass = camera.aspect;
            float tFieldDis = x / ass;
            float tf_z = tFieldDis / tf.position.z;
            return tf_z / 0.5f / Mathf.Deg2Rad;
        }
        return Width2FieldInOrthographic(width);
    }
    public static float Width2FieldInOrthographic(float width)
    {
        // Inverse of the orthographic width formula; for example, 59.02 at 16:9 full width gives ≈
        // 16.6.
        return width * (float)Screen.height/Screen.width / 2 / Camera.main.rect.width;
    }

    // 在镜头限制里
    public bool IsLimitInCamera2(Transform trf) {
        return listNeedShow.Contains(trf);
    }

    // 在镜头限制里
    public bool IsLimitInCamera(Transform trf) {
        // Returns false whenever border limiting is off, even for tracked units.
        if (!isLimitBorder)
            return false;
        return IsLimitInCamera2(trf);
    }

    // 在镜头内
    public bool IsInCamera(Transform trf) {
        float curX = trf.position.x;
        // Inclusive test against the target-state borders.
        return (curX>=endCameraData.leftXBorder 
                && curX <= endCameraData.rightXBorder);
    }

    // 在场景内
    public bool IsInScene(Transform trf) {
        float curX = trf.position.x;
        // Inclusive test against the scene markers.
        return (curX>=leftXScene && curX <= rightXScene);
    }

    // 在Role运动时候的处理
    public void UpdateOnRole(RoleBase r) {
        // Called as a role moves. It drops a limit unit that touches a border, reconciles tracking
        // with the role's eligibility, and clamps tracked units inside the camera borders.
        if (!isLimitBorder)
            return;
        var trf = r.m_transform;
        bool isInCamera = IsInCamera(trf);
        bool isInCameraAndLimit = IsLimitInCamera(trf);

        if (targetLimit != null && targetLimit.tf == trf && isInCameraAndLimit) {
            // A limit unit reaching or passing either border is dropped, which releases its cap on
            // the camera.
            if (trf.position.x <= endCameraData.leftXBorder || trf.position.x >= endCameraData.rightXBorder) {
                SubShowTarget(trf);
                return;
            }
        }

        // An eligible role inside the camera is added (unless lockAddRole); a tracked role that
        // has become ineligible is removed.
        if(r.canLockCameraAfterStart != isInCameraAndLimit) {
            if(r.canLockCameraAfterStart) {
                // 如果单位进入镜头、且可以被锁定、且没有被锁定
                if(isInCamera) {
                    AddShowTarget(r);
                }
            }
            else {
                // 如果单位离开镜头、且可以被锁定、且已经被锁定
                SubShowTarget(trf);
            }
        }
        if(isInCameraAndLimit) {                
            // Keeps tracked units from leaving the view: they are pushed back onto the nearer
            // target border.
            SetPosLimitInCamera(trf, r.bodyWidth / 2);
        }
    }

    // 设置可视单位的锁定
    void SetPosLimitInCamera(Transform trf, float limit) {
        // Snaps the transform x onto the target-state border it crossed, leaving y and z
        // unchanged.
        if(IsLimitInCamera(trf)) {
            if (trf.position.x < endCameraData.leftXBorder) {
                Vector3 target = trf.position;
                target.x = endCameraData.leftXBorder;
                trf.position = target;
            }
            else if (trf.position.x > endCameraData.rightXBorder) {
                Vector3 target = trf.position;
                target.x = endCameraData.rightXBorder;
                trf.position = target;
            }
        }
    }

    // 设置所有单位的锁定
    public void SetPosLimitInBorder(Transform trf) {
        // Clamps any transform's x between the scene markers, whether or not it is tracked.
        if(!IsInScene(trf)) {
            if (trf.position.x < leftXScene) {
                Vector3 target = trf.position;
                target.x = leftXScene;
                trf.position = target;
            }
            else if (trf.position.x > rightXScene) {
                Vector3 target = trf.position;
                target.x = rightXScene;
                trf.position = target;
            }
        }
    }

    // 刷新
    void OnUpdate() {
        // With nothing tracked, or while the animator drives the camera, child cameras and
        // background layers still follow the main camera.
        if (listNeedShow.Count == 0 || usingCameraAnimator) {
            SetCamerasFieldOthers();
            ViewOtherBg();
            return;
        }
        FindLR();
        SetCameraPos(isTween);
        SetCamerasField(isTween);
        ViewOtherBg();
        // An active skill zoom overrides the size computed by tracking for this frame.
        if (M.BaseISingleton<SkillZoom>.I.isHandling) {
            SetField(M.BaseISingleton<SkillZoom>.I.curCameraSize);
        }
	}

    void LateUpdate() {
        // Exactly one of LateUpdate and FixedUpdate runs OnUpdate in any state: LateUpdate while
        // paused or before the fight starts, FixedUpdate during a running fight.
        if(FightPause.isPause || !GameInfo.isStartFight) {
		    OnUpdate();
        }
    }

    void FixedUpdate() {
        if(!FightPause.isPause && GameInfo.isStartFight) {
		    OnUpdate();
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Kills tweens targeted at this gameObject so their callbacks cannot run against a
        // destroyed camera.
        DG.Tweening.DOTween.Kill(this.gameObject);
    }

    /// <summary>
    /// Maps each GameObject's hash code to the layer it had before joining the teaching layer, with
    /// one entry per object in the hierarchy.
    /// </summary>
    private Dictionary<int, int> teachTargetData = new Dictionary<int, int>();
    public void AddTeachTarget(GameObject gobj) {
        // Ignores a root that is already registered. The whole hierarchy moves to "FightTeach",
        // and the teaching camera is turned on once any entry exists.
        int hash = gobj.GetHashCode();
        if (teachTargetData.ContainsKey(hash))
            return;

        ChangeLayer(gobj, LayerMask.NameToLayer("FightTeach"));

        if (teachTargetData.Count > 0)
            cameraTeach.gameObject.SetActive(true);
    }

    private void ChangeLayer(GameObject go, int layer) {
        // Records each object's own original layer before overwriting it, then recurses into the
        // children.
        int hash = go.GetHashCode();
        //这里记录的是真正需要恢复的对象上的layer 没有其他的子对象
        teachTargetData[hash] = go.layer;
        go.layer = layer;
        foreach (Transform tr in go.transform) {
            ChangeLayer(tr.gameObject, layer);
        }
    }

    private void RestoredLayer(GameObject go) {
        int hash = go.GetHashCode();
        // Recursion stops at any object that has no recorded layer.
        if (!teachTargetData.ContainsKey(hash))
            return;
        //遍历chirlden
        go.layer = teachTargetData[hash];
        teachTargetData.Remove(hash);
        foreach (Transform tr in go.transform) {
            RestoredLayer(tr.gameObject);
        }
    }

    public void RemoveTeachTarget(GameObject gobj) {
        // Ignores unregistered roots. The teaching camera is turned off only after the last entry
        // has been removed.
        int hash = gobj.GetHashCode();
        if (!teachTargetData.ContainsKey(hash))
            return;

        RestoredLayer(gobj);
        if (teachTargetData.Count == 0)
            cameraTeach.gameObject.SetActive(false);
    }

    /// <summary>
    /// 添加镜头限制
    /// </summary>
    /// <param name="r"></param>
    private void JudgeAndAddLimitTarget(IAIRole r) {
        // Only one limit unit can exist: a second one logs an error and is ignored, and a role
        // without cameraLimit data adds none.
        if(r == null) {
            return;
        }
        if(targetLimit != null) {
            Debug.LogError("不能同时存在两只限制对象");
            return;
        }
        if(String.IsNullOrEmpty(r.Data.cameraLimit)) {
            return;
        }
        targetLimit = new TargetLimit(r.gameObject.transform, r.Data.cameraLimit);
    }
}
