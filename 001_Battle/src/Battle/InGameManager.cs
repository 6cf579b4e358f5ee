/*
 * Loads and hosts the battle's central controller. LoadBattleScene resets the static flags, shows
 * the default background and the loading bar, then a coroutine loads the "fight/ui" bundle,
 * reports it as the first 5 of 100 progress units, and instantiates the InGameManager prefab,
 * whose Initialize registers the battle states and enters INITIALIZE. Awake attaches the sibling
 * components and keeps one persistent instance; in editor-test mode it loads the data bundles
 * itself before initializing. Every Add* method computes a spawn position and funnels into
 * AddCommonRole, which pops a pooled role, configures it and registers it with the fight-wide
 * bookkeeping. EndLoadUI completes the bar and releases the static progress references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.UI;

using UnityEngine;

using AssetBundles;
using DarkTonic.MasterAudio;
using DB;
using DG.Tweening;
using M.Common;
using HedgehogTeam.EasyTouch;
using M;
using UnityEngine.SceneManagement;

using ChangePlay;
using Spine;

using UnityEngine.EventSystems;
using UnityEngine.Rendering;


namespace Battle
{
    public class InGameManager : BaseISingleton<InGameManager>
    {
        /// <summary>
        /// Initialize attaches state classes only to INITIALIZE, NORMALBATTLE and START; this class
        /// registers no handler for the other values.
        /// </summary>
        public enum State
        {
            NONE,
            INITIALIZE,
            NORMALBATTLE,
            START,
            GAME_OVER,
            SHOWSKILLUIEFFECT,
        };


        /// <summary>
        /// Starts true, so Awake runs its own bundle and database load unless LoadBattleScene has
        /// cleared the flag before the prefab is instantiated.
        /// </summary>
        public static bool _EditorTest = true;
        [SerializeField] public int atkTest;
        public bool isHurt0;
        [SerializeField] public int ttttttt;
        [SerializeField] public AssetBundleUpdate assetBundleUpdate;

        public EffectSkillTipController effectSkillTipController;
        private SkillStartTip skillTipEff;
        private BlackScene blackScene;

        /// <summary>
        /// Owns the battle states; Initialize must register them before any Change call.
        /// </summary>
        public StateManager<State, InGameManager> m_StateManager = new StateManager<State, InGameManager>();

        /// <summary>
        /// Static so the loading bar outlives the old manager that LoadBattleScene destroys;
        /// cleared again by EndLoadUI or by OnDestroy of the registered instance.
        /// </summary>
        public static LoadProgressUI loadProgressUI;
        public static LoadingProgressInfo loadProgressInfo;

        public FightWaveManager waveManager { get; private set; }
        /// <summary>
        /// Sticky flag: once any update reports a network download, it stays true until
        /// LoadBattleScene resets it.
        /// </summary>
        internal static bool networkDownload = false;

        public static void CheckNetWorkDownload(AssetBundleUpdate update)
        {
            // Reads update.networkDownload only while the flag is false. Example: false then an
            // update with true gives true, and a later update with false leaves it true.
            networkDownload = networkDownload ? networkDownload : update.networkDownload;
        }

        public static void LoadBattleScene()
        {
            _EditorTest = false;
            networkDownload = false;

            // The default background covers the scene switch and is hidden again in EndLoadUI.
            if (BaseISingleton<DefalutBg>.IsValid())
                BaseISingleton<DefalutBg>.I.View(true);
            // Drops the current manager first, so the prefab loaded below becomes the only
            // instance.
            if (BaseISingleton<InGameManager>.IsValid()) DestroyImmediate(BaseISingleton<InGameManager>.I);
            // After EndLoadUI nulls the reference, each new load reuses the LoadManager's scene
            // UI.
            if (loadProgressUI == null)
                loadProgressUI = M.BaseISingleton<LoadManager>.I.LoadSceneUI;
            loadProgressUI.Begin();
            loadProgressUI.StartProgress();
            // Creates a 100-unit progress handle: the bundle load fills 0 to 5, and EndLoadUI
            // jumps to 100.
            loadProgressInfo = loadProgressUI.AddHandle(LoadingProgressInfo.ProgressType.LoadAssets, null, null, 100);
            // Runs on Singleton.Instance because the manager that would otherwise host the
            // coroutine has just been destroyed.
            Singleton.Instance.StartCoroutine(LoadInGameManagerAsset());
        }

        private static IEnumerator LoadInGameManagerAsset()
        {
            // Defers the bundle load to the next frame.
            yield return null;

            LoadManager.LoadAssetBundle("fight/ui", "FightAssetBundleKey",
                null, null, (arg1, arg2) =>
                {
                    // Scales cacheProgress by 5, so a cacheProgress of 0.4 shows 2 of 100; the
                    // null check covers a handle already released by EndLoadUI.
                    if (loadProgressInfo != null) loadProgressInfo.SetCustomProgress(5 * arg1.cacheProgress);
                },
                (arg1, arg2) =>
                {
                    // On completion the bar is pinned at 5, the download flag is recorded, and the
                    // prefab's asset request is polled on the AssetBundleManager.
                    loadProgressInfo.SetCustomProgress(5);
                    CheckNetWorkDownload(arg1);
                    var request = LoadManager.GetBundleAssetAsync<GameObject>("fight/ui", "InGameManager");
                    BaseISingleton<AssetBundleManager>.I.StartCoroutine(LoadInGameManager(request));
                });
        }
        static DG.Tweening.TweenCallback bng;
        private float cameraY = float.PositiveInfinity;

        /// <summary>
        /// uiTmp and uiPanel are always set to opposite visibility by ViewUIPanel.
        /// </summary>
        public GameObject uiTmp;
        public GameObject uiPanel;
        /// <summary>
        /// Polls the request once per frame until it is done, then replaces any existing manager's
        /// whole root object with a fresh prefab instance.
        /// </summary>
        private static IEnumerator LoadInGameManager(AssetBundles.AssetBundleRequest request)
        {
            yield return null;
            while (!request.isDone)
            {
                yield return null;
            }

            var asset = request.asset as GameObject;
            if (BaseISingleton<InGameManager>.IsValid())
                DestroyImmediate(BaseISingleton<InGameManager>.I.transform.root.gameObject);
            // Unity runs the instance's Awake inside Instantiate, so Awake's setup is complete
            // before Initialize is called on the singleton.
            Instantiate(asset, Vector3.zero, Quaternion.identity);
            BaseISingleton<InGameManager>.I.Initialize(null);
        }

        /// <summary>
        /// Registers the three state classes with this manager as owner, then enters INITIALIZE,
        /// which drives the rest of the startup.
        /// </summary>
        public void Initialize(Action<bool> onComplete)
        {
            m_StateManager.AddState(State.INITIALIZE, typeof(State_InGame_Initialize), this);
            m_StateManager.AddState(State.NORMALBATTLE, typeof(State_InGame_NormalBattle), this);
            m_StateManager.AddState(State.START, typeof(State_InGame_Start), this);

            m_StateManager.Change(State.INITIALIZE);
        }

        /// <summary>
        /// Sibling components are fetched or added before base.Awake. A duplicate instance returns
        /// right after base.Awake, so only the registered instance becomes persistent, creates
        /// audio, resets touch input or runs the editor-test load.
        /// </summary>
        protected override void Awake()
        {
            GameConfig.SetFrame();

            skillTipEff = this.GetComponent<SkillStartTip>();
            blackScene = this.GetComponent<BlackScene>();

            this.waveManager = this.GetComponent<FightWaveManager>();
            // Guarantees waveManager is never null after Awake, adding the component if the prefab
            // lacks it.
            if (this.waveManager == null) this.waveManager = this.gameObject.AddComponent<FightWaveManager>();

            var fightChangePlay = this.GetComponent<FightChangePlay>();
            if (fightChangePlay == null)
            {
                this.gameObject.AddComponent<FightChangePlay>();
            }

            var rolePool = this.GetComponent<RolePool>();
            if (rolePool == null)
            {
                this.gameObject.AddComponent<RolePool>();
            }

            if (!BaseISingleton<RoleEffPreb>.IsValid())
                BaseISingleton<RoleEffPreb>.CreateInstance(true);

            // Starts with uiPanel hidden and uiTmp shown.
            InGameManager.I.ViewUIPanel(false);

            base.Awake();
            // A second manager stops here, so the persistent setup below runs only once.
            if (M.BaseISingleton<InGameManager>.instance != this)
                return;

            DontDestroyOnLoad(this.gameObject);

            // Creates the audio object from Resources only if none exists, allows a different
            // spatial blend per controller, keeps it across scene loads and attaches SoundManager
            // to it.
            if (MasterAudio.SafeInstance == null)
            {
                var music = Resources.Load<GameObject>("MasterAudio/MasterAudio");
                music = Instantiate(music);
                music.name = "MasterAudio";
                var audio = music.GetComponent<MasterAudio>();
                audio.mixerSpatialBlendType = MasterAudio.AllMixerSpatialBlendType.AllowDifferentPerController;
                DontDestroyOnLoad(audio.gameObject);
                music.gameObject.AddComponent<SoundManager>();
            }

            // Destroys any existing EasyTouch, then keeps the one returned by EasyTouch.instance
            // across scene loads.
            if (EasyTouch.safeInstance)
            {
                DestroyImmediate(EasyTouch.safeInstance);
            }

            DontDestroyOnLoad(EasyTouch.instance);

            // Editor-test path: creates the bundle manager, loads the "loadmanager/resources" and
            // "db" bundles, and on completion initializes the database, lets DemoInit prepare the
            // wave and role data, runs Initialize and destroys the updater object.
            if (_EditorTest)
            {
                BaseISingleton<AssetBundleManager>.CreateInstance(true);
                var update = AssetBundleUpdate.CreateUpdate(false);
                update.OnDownloadCompleted += (arg1, arg2, arg3) =>
                {
                    BaseISingleton<DBManager>.I.InitDB(false);
                    var fe = this.GetComponent<DemoInit>();
                    fe.SetWaveString();
                    if (GameInfo.IsText)
                    {
                        fe.SetData();
                    }

                    if (fe != null)
                    {
                        fe.Init();
                    }

                    this.Initialize(null);
                    Destroy(arg1.gameObject);
                };
                update.LoadAssets(new[]
                {
                    "loadmanager/resources",
                    "db",
                }, string.Empty);
            }
            

            // Routes the end of the skill start tip to OnPsEnd.
            skillTipEff.onPsEnd = this.OnPsEnd;
        }
        public void OnSkill(RoleBase r)
        {
        }

        public void ShowSkillEffect(RoleBase owner)
        {
            // Restarts the skill start tip for the given role.
            skillTipEff.Reset(owner);
        }

        public void HideSkillEffect(RoleBase owner)
        {
        }

        public void ShowBlackEffect(UnityEngine.Object owner, bool value)
        {
            // Forwards to BlackScene, passing the owner through with the visibility flag.
            blackScene.View(owner, value);
        }

        public void ShowBlackEffect2(UnityEngine.Object owner, bool value, float alpha = 1)
        {
            // Same as ShowBlackEffect through View2, with an alpha that defaults to 1.
            blackScene.View2(owner, value, alpha);
        }

        private void OnPsEnd(RoleBase r)
        {
        }

        /// <summary>
        /// Must be assigned before any Add* call: spawn positions, skill hooks, the camera and the
        /// hp callbacks all come from it.
        /// </summary>
        public FightEntrance fightEntrance;
        //玩家角色
        public void AddRole(FightRoleVo roleVo, bool mainRole)
        {
            // Player roles always make a first appearance at the slot given by the current
            // self-side role count, start active, and are also registered with FightChangePlay.
            AppearVo appearVo = new AppearVo();
            appearVo.isFirst = true;
            Vector3 appearPos = AppearManager.AppearPos(roleVo, appearVo, GameInfo.SelfSideStageObjects.RoleList.Count);

            RoleBase role = AddCommonRole(roleVo, "Player", false, appearPos, false, true);
            M.BaseISingleton<ChangePlay.FightChangePlay>.I.AddRole(role);
        }

        public void AddEnemy(FightRoleVo roleVo, int i = 0, bool isStart = false, bool IsFitst = false, bool isActive = false)
        {
            AppearVo appearVo = new AppearVo();
            // Enemies appear first only when IsFitst is set; i picks the appear slot.
            appearVo.isFirst = IsFitst;
            Vector3 appearPos = AppearManager.AppearPos(roleVo, appearVo, i);
            RoleBase role = AddCommonRole(roleVo, "Enemy", isStart, appearPos, IsFitst, isActive);

            // Cycles enemyYindex through enemyYArray after each spawn: with a length of 3 it goes
            // 0, 1, 2, 0.
            fightEntrance.enemyYindex++;
            if (fightEntrance.enemyYindex >= fightEntrance.enemyYArray.Length)
                fightEntrance.enemyYindex = 0;
        }
        
        /// <summary>
        /// Traps use the enemy tag but are never activated, marked as first or handed to the skill
        /// start hook.
        /// </summary>
        public void AddTrap(FightRoleVo roleVo, int i = 0, bool isStart = false)
        {
            AppearVo appearVo = new AppearVo();
            appearVo.isFirst = true;
            Vector3 appearPos = AppearManager.AppearPos(roleVo, appearVo, i);
            RoleBase role = AddCommonRole(roleVo, "Enemy", isStart, appearPos, false, false);
        }

        /// <summary>
        /// "Mota" roles use their stored RP, with an infinite x replaced by 0; others line up by
        /// index.
        /// </summary>
        public RoleBase AddFriendEnemys(FightRoleVo roleVo, int i)
        {
            string tag = "Friend";
            Vector3 pos = new Vector3(-2, 0, 0);
            if (roleVo.name.StartsWith("Mota"))
            {
                pos =
                    new Vector3(float.IsPositiveInfinity(roleVo.RP.x) ? 0 : roleVo.RP.x, roleVo.RP.y, 0);
            }
            else
            {
                // Each index moves the role 2 units left and 5 units toward zero depth: i = 0
                // gives z = -25, i = 2 gives z = -15.
                pos = new Vector3(-i * 2 + fightEntrance.PositionX, fightEntrance.bottonY, -(25 - i * 5));
            }

            return AddCommonRole(roleVo, tag, false, pos, true, true);
        }

        /// <summary>
        /// Uses the same layout as AddFriendEnemys, but takes RP.x as is and leaves the building
        /// neither first nor active.
        /// </summary>
        public RoleBase AddSelfBuildings(FightRoleVo roleVo, int i)
        {
            string tag = "Friend";
            Vector3 pos = new Vector3(-2, 0, 0);
            if (roleVo.name.StartsWith("Mota"))
            {
                pos = new Vector3(roleVo.RP.x, roleVo.RP.y, 0);
            }
            else
            {
                pos = new Vector3(-i * 2 + fightEntrance.PositionX, fightEntrance.bottonY, -(25 - i * 5));
            }

            return AddCommonRole(roleVo, tag, false, pos, false, false);
        }

        /// <summary>
        /// Shared spawn path. Pops a role from the pool by bundle and name, then detaches it,
        /// activates it and puts it on the Role layer before applying scale and position, and ends
        /// by registering it with the fight-wide lists.
        /// </summary>
        public RoleBase AddCommonRole(FightRoleVo roleVo, string tag, bool isStart, Vector3 pos, bool IsFirst = false, bool isActive = false)
        {
            string roleName = roleVo.name;
            string assetBundle = roleVo.assetBundle;
            RoleBase roleTmp = BaseISingleton<RolePool>.I.Pop(assetBundle, roleName);
            // Treats a size of 0 as 1 and writes the 1 back into roleVo, so the uniform scale
            // below is never zero.
            if(roleVo.size == 0)
            {
                roleVo.size = 1;
            }
            roleTmp.transform.SetParent(null);
            roleTmp.gameObject.SetActive(true);
            roleTmp.gameObject.layer = LayerMask.NameToLayer("Role");
            roleTmp.m_transform.localScale = new Vector3(roleVo.size, roleVo.size, roleVo.size);
            roleTmp.m_transform.position = pos;
            
            roleTmp.SetTag(tag);
            roleTmp.AI = roleVo.ai;
            roleTmp.AIIdle = roleVo.aiIdle;
            // Scales mass by the deviation: a mass of 2 with a massDeviation of 0.1 becomes 2.2.
            roleTmp.m_rigidbody2d.mass += roleTmp.m_rigidbody2d.mass * roleVo.massDeviation;
            // The role flagged controlRole becomes MainPlayer, which AfterAddRole then reads.
            if (roleVo.controlRole)
                FightEntrance.MainPlayer = roleTmp;
            // Requires an object tagged "FightUI" in the scene; the boss bar and the road UI
            // attach under it.
            Transform UItranform = UnityEngine.GameObject.FindWithTag("FightUI").transform;
            if (roleVo.name == "B_mammoths_3")
            {
                BoarUIRoad.Init(UItranform);
            }
            roleTmp.InitData(roleVo);
            roleTmp.onSkill += fightEntrance.OnSkill;
            roleTmp.cameraManager = fightEntrance.cameraManager;

            // An infinite hp means no hp bar at all.
            if (!float.IsPositiveInfinity(roleVo.hp))
            {
                // Shows the boss bar for roles flagged hpTopBar or named "B_mammoths_3", with
                // recovery display hidden for real steel bodies.
                if (roleVo.hpTopBar||roleVo.name.Contains("B_mammoths_3"))
                {
                    BossInfo.Init(new BossInfoVo()
                    {
                        name = roleVo.nameInfo,
                        hitRecover = roleVo.hitRecover,
                        hp = roleVo.hp,
                        hpMax = roleVo.maxHp,
                        urlPic = roleVo.name,
                        hpNum = roleVo.hpNum
                    }, UItranform.GetComponent<FightUI>().bossInfoParent);
                    BaseISingleton<BossInfo>.I.ViewHitRecover(!roleTmp.realSteelBody);

                    roleTmp.buffUIController = BaseISingleton<BossInfo>.I.buffUIController;

                    // Assigned with =, so any earlier hp listener on this role is replaced.
                    roleTmp.onChangeHp = fightEntrance.OnHurt;
                }
            }

            if (roleVo.limitBorder != null)
            {
                // Border offsets are relative to the spawn x: at x = 10 with limitBorder [-5, 8]
                // the camera is bounded to 5..18.
                CameraManager.I.SetBorder(pos.x + roleVo.limitBorder[0], pos.x + roleVo.limitBorder[1]);
            }

            // Only living roles are activated.
            if (isActive && !roleTmp.IsDie)
                roleTmp.Valid(false);

            if (isStart)
                roleTmp.StartSelet(true);

            if (GameInfo.fightSType.isCopy && tag == "Enemy")
            {
                // In copy fights each enemy is reported to FightMission, which starts the timer of
                // mission 3 on the first one.
                FightMission.OnAppear(roleTmp);
            }

            if (GameInfo.fightSType.isTowerRune)
            {
                GameInfo.fightSType.fightStartTowerRune.typeData.OnRoleApepar(roleTmp);
            }

            // Registration comes last, after InitData and the hooks above.
            GameInfo.AddRoleInAll(roleTmp);
            BaseISingleton<RoleEffPreb>.I.GetRolePreb(roleTmp);
            AnimatorPrepare.AddPetInFight(roleTmp);
            return roleTmp;
        }

        //角色加载完成
        public void AfterAddRole()
        {
            // Call only after every role has been added, since it reads MainPlayer as set by
            // AddCommonRole.
            GameInfo.SetRoleControl(FightEntrance.MainPlayer);
            fightEntrance.fightUI.SetSkillButtonData(FightEntrance.MainPlayer);
        }

        public void ShowAoYiSkillEffect(string name, Action onCompleted)
        {
            // Plays the button effect, then runs onCompleted synchronously while IsAOYiTip is
            // true; the flag is false again on return.
            fightEntrance.AoBtnEff();

            GameInfo.IsAOYiTip = true;
            onCompleted.Invoke();
            onCompleted = null;
            GameInfo.IsAOYiTip = false;
        }

        public void CameraShake(float time = 0.3f, float _y = 0.3f)
        {
            // Returns without any effect once the fight has ended.
            if (GameInfo.isFightEnd)
            {
                return;
            }

            // Kills any running shake first, so shakes never stack; a time of 0 only stops the
            // current shake.
            DG.Tweening.DOTween.Kill("CameraShake");
            if (time == 0)
            {
                return;
            }

            // Shakes the main camera with strength (-0.3, -_y) and vibrato 60. SetUpdate(true)
            // makes the tween ignore Time.timeScale, and the OnUpdate check stops it if the fight
            // ends mid-shake.
            Camera.main.gameObject.transform
                .DOShakePosition(time, new Vector3(-0.3f, -_y), 60)
                .SetUpdate(true)
                .SetId("CameraShake")
                .OnComplete(() => { CShakeEnd(); })
                .OnUpdate(() => {
                    if (GameInfo.isFightEnd)
                    {
                        DG.Tweening.DOTween.Kill("CameraShake");
                    }
                });
        }

        protected void CShakeEnd()
        {
        }

        public void CloseMainCamera()
        {
            // Turns off the whole camera manager object, not just the Camera component.
            fightEntrance.cameraManager.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the shared role pool, and clears the static loading references only if this was
        /// the registered instance, so a destroyed duplicate leaves the active loading bar alone.
        /// </summary>
        protected override void OnDestroy()
        {
            effectSkillTipController = null;
            if (BaseISingleton<RolePool>.IsValid())
                Destroy(BaseISingleton<RolePool>.I.gameObject);

            if (this == M.BaseISingleton<InGameManager>.instance)
            {
                InGameManager.loadProgressUI = null;
                InGameManager.loadProgressInfo = null;
            }

            base.OnDestroy();
        }

        public bool fixedMirrorOver { get; private set; }
        public UnityEngine.Object fixedMirrorOwner { get; private set; }


        /// <summary>
        /// Hides the default background, fills the bar to 100 and ends it, then nulls both statics
        /// so the next LoadBattleScene fetches a fresh bar.
        /// </summary>
        public void EndLoadUI()
        {
            if (DefalutBg.IsValid())
                DefalutBg.I.View(false);
            if (loadProgressInfo != null)
            {
                loadProgressInfo.SetCustomProgress(100);

                loadProgressUI.EndBegin();
                loadProgressUI = null;
                loadProgressInfo = null;
            }
        }

        /// <summary>
        /// Reads the global pause state from FightPause.
        /// </summary>
        public bool isGamePause => FightPause.isPause;

        /// <summary>
        /// Shows exactly one of uiPanel and uiTmp.
        /// </summary>
        public void ViewUIPanel(bool view)
        {
            uiTmp.SetActive(!view);
            uiPanel.SetActive(view);
        }
    }
}
