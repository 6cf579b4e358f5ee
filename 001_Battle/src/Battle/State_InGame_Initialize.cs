/*
 * Prepares a fight before the battle proper starts. OnEnter either reuses the previous fight's
 * data, resetting only the camera and spawning scene things, or runs LoadAsset. LoadAsset waits
 * for the bundle system, gathers bundle names from GameInfo, downloads them in two main batches
 * and loads the fight scene. It then sets background, camera and sound, warms up start roles
 * through RolePool and RoleEffPreb, spawns things and ensures an EventSystem exists. Both paths
 * end by switching the owner's state machine to NORMALBATTLE, and loading progress moves through
 * InGameManager.loadProgressInfo between fixed checkpoints (25, 30, 45, 50, 60, 70).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using M;
using M.Effect;
using M.Common;
using DG.Tweening;
using AssetBundles;
using UnityEngine.SceneManagement;
using System;
using LayerM;

namespace Battle {
    public class State_InGame_Initialize : State<InGameManager> {
        float curTime = 0;
        /// <summary>
        /// Progress value captured at the start of each stage; the stage then reports this base
        /// plus a scaled fraction. It is static, so every instance of this state shares it.
        /// </summary>
        private static float startProgress = 0;

        public override void OnEnter() {
            base.OnEnter();
            // When the last fight's data is reused, nothing is downloaded and no scene is loaded;
            // OnNextFight goes straight to the battle state.
            if (GameInfo.isUseLastData) {
                OnNextFight();
            } else {
                StartCoroutine(LoadAsset());
            }
        }

        private void LogTime(string info) {
        }

        private IEnumerator LoadAsset() {
            // Polls once per frame, so no bundle list is read before the bundle system reports it
            // is initialized.
            while (!AssetBundleUpdate.IsInitialize) {
                yield return null;
            }
            LogTime("LoadAsset Start");
            // The effect manager is created on demand and activated either way, because later
            // battle code such as SkillStartTip requests effects from it.
            if (!BaseINetSingleton<EffectManager>.IsValid()) {
                EffectManager.CreateInstance(false);
            }
            EffectManager.I.gameObject.SetActive(true);
            int _layerRole = LayerMask.NameToLayer("Role");
            int _layerEnemy = LayerMask.NameToLayer("Enemy");
            // Collisions are ignored for Role–Role, Role–Enemy and Enemy–Enemy pairs, so 2D bodies
            // on these layers pass through each other; other layer pairs keep their settings.
            Physics2D.IgnoreLayerCollision(_layerRole, _layerRole);
            Physics2D.IgnoreLayerCollision(_layerRole, _layerEnemy);
            Physics2D.IgnoreLayerCollision(_layerEnemy, _layerEnemy);
            LogTime("IgnoreLayerCollision");
            //通过设置assetBundle的名字，代表统一打包再这一个资源包路径下，但是不一定和实际的路径一致
            List<string> requestList = new List<string>(AssetBundleUpdate.GetBundleList("FightAsset"));

            // Editor-test entry: the base bundle list "0" is downloaded first, and a progress
            // handle is created when no loading UI exists, because the progress code below reads
            // loadProgressInfo without a null check.
            if (InGameManager._EditorTest) {
                // Subscribed before LoadAssets starts, so the completion handler (caching flag,
                // shader preload, database init) runs when this download finishes.
                Owner.assetBundleUpdate.OnDownloadCompleted += delegate (AssetBundleUpdate obj, string[] l, string key) {
                    AssetBundleUpdate.doCachingMakeUsed = true;
                    AssetBundleUpdate.PreloadedShaders();
                    BaseISingleton<DB.DBManager>.I.InitDB();
                };
                Owner.assetBundleUpdate.LoadAssets(AssetBundleUpdate.GetBundleList("0"));
                yield return StartCoroutine(Owner.assetBundleUpdate);
                if (InGameManager.loadProgressUI == null) {//战力测试
                    if (BaseISingleton<DefalutBg>.IsValid()) {
                        BaseISingleton<DefalutBg>.I.View(true);
                    }
                    InGameManager.loadProgressUI = BaseISingleton<LoadManager>.I.LoadSceneUI;
                    InGameManager.loadProgressUI.Begin();
                    InGameManager.loadProgressUI.StartProgress();
                    InGameManager.loadProgressInfo = InGameManager.loadProgressUI.AddHandle(LoadingProgressInfo.ProgressType.Server);
                }
            }
            //下载的方法固定，打包位置固定，使用的方法固定
            GameObject.Destroy(Owner.assetBundleUpdate.gameObject);

            //加载所有资源包，可以保证不会重复下载相同的资源包
            //这里最好使用AssetBundles.Download，或者独立资源包（BaseAB）
            FightRoleVo rd;
            // listRole, resourcesOthers, resourcesOthersUnDestroy and listRoleStartData are read
            // without null checks and must exist; the trap, wave enemy, friend enemy and building
            // lists are skipped when null.
            for (int i = 0; i < GameInfo.listRole.Count; i++) {
                rd = GameInfo.listRole[i];
                requestList.Add(rd.assetBundle);
            }
            if(GameInfo.listTrap != null) {
                for (int i = 0; i < GameInfo.listTrap.Count; i++) {
                    rd = GameInfo.listTrap[i];
                    requestList.Add(rd.assetBundle);
                }
            }
            if (GameInfo.fightSType.isWildBoarCopy) {//野猪消耗品功能
                requestList.Add("fight/ui");
            }
            if (GameInfo._totWaveEmeny != null) {
                for (int i = 0; i < GameInfo._totWaveEmeny.Count; i++) {
                    rd = GameInfo._totWaveEmeny[i];
                    requestList.Add(rd.assetBundle);
                    // Every boss adds the shared UI bundle, and the three named bosses also add
                    // the shared role bundle, so the same name can enter the list several times.
                    if (rd.IsBoss) {//boss特殊对待UI资源，之前也有特殊对待的
                        if (rd.name == "B_King") {
                            requestList.Add("fight/role");
                        }
                        if(rd.name == "B_Dragon") {
                            requestList.Add("fight/role");
                        }
                        if (rd.name == "B_Snow_Castle") {
                            requestList.Add("fight/role");
                        }
                        requestList.Add("fight/ui");
                    }
                }
            }
            if (GameInfo.listFriendEnemy != null) {
                for (int i = 0; i < GameInfo.listFriendEnemy.Count; i++) {
                    rd = GameInfo.listFriendEnemy[i];
                    requestList.Add(rd.assetBundle);
                    if (rd.name.StartsWith("Mota")) {//魔塔是特殊性的固定怪物
                        requestList.Add("fight/ui");
                    }
                }
            }
            if (GameInfo.listSelfBuildings != null) {
                for (int i = 0; i < GameInfo.listSelfBuildings.Count; i++) {
                    rd = GameInfo.listSelfBuildings[i];
                    requestList.Add(rd.assetBundle);
                    if (rd.name.StartsWith("Mota")) {//魔塔是特殊性的固定怪物
                        requestList.Add("fight/ui");
                    }
                }
            }
            // Names here are lowercased; FightSoundManager.AddRole and SetBgms feed this list with
            // the voice and music bundle names.
            for (int i = 0; i < GameInfo.resourcesOthers.Count; i++) {
                requestList.Add(GameInfo.resourcesOthers[i].ToLower());
            }
            requestList.Add("icon/item");
            requestList.Add("icon/equip");
            requestList.Add("icon/money");
            requestList.Add("fight/ui");
            requestList.Add("fight/role");
            requestList.Add("fight/ui");
            requestList.Add("fight/eff");
            requestList.Add("fight/eff");
            // The scene bundle is requested only when a scene name is set, matching the scene load
            // after the downloads.
            if (!string.IsNullOrEmpty(GameInfo.scene)) {
                requestList.Add("fight/scene");
            }
            foreach (var item in GameInfo.listRoleStartData) {
                requestList.Add(item.Value.assetBundle);
            }
            LogTime("requestList");
            startProgress = InGameManager.loadProgressInfo.CustomProgress;
            AssetBundleUpdate update = LoadManager.LoadAssetBundle(
                requestList.ToArray(), "FightAssetBundleKey",
                AssetBundles.UpdateTestingUI.CreateYesDownloadRequestUI(InGameManager.networkDownload),
                null,
                delegate (AssetBundleUpdate arg1, string[] arg2) {//CachingDownload
                    // Caching progress fills the 15 points above the base: from a base of 5, a
                    // cacheProgress of 0.4 reports 5 + 15 * 0.4 = 11.
                    InGameManager.loadProgressInfo.SetCustomProgress(startProgress + 15 * arg1.cacheProgress);
                },
                delegate (AssetBundleUpdate arg1, string[] arg2) {//NormalDownload
                    // When a real download is needed, progress jumps to 20 and the update is
                    // handed to the network check.
                    InGameManager.loadProgressInfo.SetCustomProgress(20);
                    InGameManager.CheckNetWorkDownload(arg1);
                }
            );
            // The whole first batch finishes before the second batch is requested.
            yield return StartCoroutine(update);
            LogTime("LoadAssetBundle");

            // Second batch, loaded under its own key with no progress callbacks, from
            // resourcesOthersUnDestroy names lowercased the same way.
            List<string> _requestList = new List<string>();
            for (int i = 0; i < GameInfo.resourcesOthersUnDestroy.Count; i++) {
                _requestList.Add(GameInfo.resourcesOthersUnDestroy[i].ToLower());
            }
            update = LoadManager.LoadAssetBundle(_requestList.ToArray(), "FightUnDestroyAssetBundleKey",
                AssetBundles.UpdateTestingUI.CreateYesDownloadRequestUI(InGameManager.networkDownload)
            );
            yield return StartCoroutine(update);
            LogTime("resourcesOthersUnDestroy");
            startProgress = InGameManager.loadProgressInfo.CustomProgress;
            if (!string.IsNullOrEmpty(GameInfo.scene)) {
                // The scene loads asynchronously and fills 5 points above the base; if
                // LoadBundleLevelAsync returns null, the error is only logged and loading
                // continues without a scene.
                AsyncOperation async = LoadManager.LoadBundleLevelAsync("fight/scene", GameInfo.scene);
                if (async != null) {
                    while (!async.isDone) {
                        InGameManager.loadProgressInfo.SetCustomProgress(startProgress + 5 * async.progress);
                        yield return null;
                    }
                } else {
                    Debug.LogFormat("Load Scene Error {0}:::{1}", "fight/scene", GameInfo.scene);
                }
            }
            // Set to 25 whether or not a scene was loaded.
            InGameManager.loadProgressInfo.SetCustomProgress(25);
            LogTime("scene");
            // SetBg looks up tagged objects, so it has to run after the scene load.
            SetBg();
            LogTime("SetBg");
            SetCamera();
            LogTime("SetCamera");
            SetBgm();
            LogTime("SetBgm");
            InGameManager.loadProgressInfo.SetCustomProgress(30);
            yield return null;
            startProgress = InGameManager.loadProgressInfo.CustomProgress;//会采用预加载一个总勇士演示出来，这一步能避免超出假若大演示外的演出资源无法尽早释放
            GameObject rolePreparation = LoadManager.GetBundleAsset<GameObject>("fight/role", "_Preparation");
            rolePreparation = GameObject.Instantiate(rolePreparation);
            // _i counts processed roles and _j is the total; integer division in 15 * _i / _j
            // means a base of 30 with 4 roles reports 30, 33, 37 and 41.
            int _i = 0;
            int _j = GameInfo.listRoleStartData.Count;
            foreach (var item in GameInfo.listRoleStartData) {
                string assetBundle = item.Value.assetBundle;
                string asset = item.Value.abKey;
                // Each start role is popped from RolePool, activated and prepared by RoleEffPreb,
                // one role per frame so the work is spread over frames.
                RoleBase role = RolePool.I.Pop(assetBundle, asset);
                role.gameObject.SetActive(true);
                RoleEffPreb.I.RoleBasePrepare(item.Value, role);
                InGameManager.loadProgressInfo.SetCustomProgress(startProgress + 15 * _i / _j);
                _i++;
                LogTime("resourcesPreparationRole - " + asset);
                yield return null;
            }
            //之所以用intervalFrame预实例化总演示，有些玩家流畅程度会特别的低，对象池回收会特别的慢，预加载会导致帧数不够，大致20帧是一个界限
            InGameManager.loadProgressInfo.SetCustomProgress(45);
            yield return null;
            // Runs one frame after the last start role was popped.
            RolePool.I.ToPool();
            InGameManager.loadProgressInfo.SetCustomProgress(50);
            LogTime("RolePool");
            startProgress = InGameManager.loadProgressInfo.CustomProgress;
            yield return null;
            // Effect prefabs for every start role are fetched in a single frame, with no yields
            // between roles.
            foreach (var item in GameInfo.listRoleStartData) {
                RoleEffPreb.I.GetRolePreb(item.Value);
                LogTime("RoleEffPreb - " + item.Value.abKey);
            }
            InGameManager.loadProgressInfo.SetCustomProgress(60);

            yield return null;
            startProgress = InGameManager.loadProgressInfo.CustomProgress;
            // Awaited here, so every thing is spawned before the EventSystem check and the state
            // change.
            yield return StartCoroutine(SetThing());
            InGameManager.loadProgressInfo.SetCustomProgress(70);
            LogTime("SetThing");
            yield return null;
            //如果有直接跳到战斗场景中，而没有经过登录登出场景，则系统没有EventSystem，需创建，否则无法点击
            if (EventSystem.current == null) {
                GameObject objEventSystem = new GameObject("EventSystem", new System.Type[] {
                    typeof(EventSystem),
                    typeof(StandaloneInputModule)
                });
                // The created EventSystem is parented under this state's transform.
                objEventSystem.transform.SetParent(transform);
            }
            DorpGoods.ProLoading();
            LogTime("DorpGoods");
            // Last step of the load path; the coroutine ends with the state change.
            Owner.m_StateManager.Change(InGameManager.State.NORMALBATTLE);
        }



        /// <summary>
        /// Gives the camera its left and right limits from the WallL and WallR tags and its far
        /// layers from every SceneDepth in the scene; if a wall is missing, FindGameObjectWithTag
        /// returns null and reading its transform throws. The background layer is set only when the
        /// layer manager is valid.
        /// </summary>
        private void SetBg() {
            var wallL = GameObject.FindGameObjectWithTag("WallL").transform;
            var wallR = GameObject.FindGameObjectWithTag("WallR").transform;
            Owner.fightEntrance.cameraManager.SetBorder(wallL, wallR);
            Owner.fightEntrance.cameraManager.bgFar = FindObjectsOfType<SceneDepth>();
            var bg = GameObject.FindGameObjectWithTag("FightBg");
            if (LayerM.LayerManager.valid) {
                LayerM.LayerManager.I.SetLayer(bg, LayerData.Bg);
            }
        }

        private void SetCamera() {
            Owner.fightEntrance.cameraManager.SetCamera(CameraType.BefortStartFight);
        }

        private void SetBgm() {
            FightSoundManager.Init();
        }

        /// <summary>
        /// Spawns each GameInfo.listThing entry, one per frame: the prefab is loaded by bundle and
        /// name, placed by AppearManager as a called, non-first appearance, initialised and
        /// registered with GameInfo. Progress uses integer division, so 3 things at base 60 report
        /// 60, 63 and 66.
        /// </summary>
        private IEnumerator SetThing() {
            for (int i = 0, max = GameInfo.listThing.Count; i < max; i++) {
                FightRoleVo info = GameInfo.listThing[i];
                //JSON表中，指父对象名称，只要自己的根对象名字改为父对象名字，prefab就是父prefab
                GameObject obj = LoadManager.GetBundleAsset<GameObject>(info.assetBundle, info.name);
                obj = GameObject.Instantiate(obj);
                AppearVo avo = new AppearVo();
                avo.isFirst = false;
                avo.isCall = true;
                obj.transform.localPosition = AppearManager.AppearPos(info, avo);
                // The prefab must carry a RoleThing; without it InitData throws.
                RoleThing thing = obj.GetComponent<RoleThing>();
                thing.InitData(info);
                GameInfo.AddRoleInAll(thing);
                LogTime("SetThing - " + info.name);
                // Progress is reported only when a loading handle exists.
                if (InGameManager.loadProgressInfo != null) {
                    InGameManager.loadProgressInfo.SetCustomProgress(startProgress + 10 * i / max);
                }
                yield return null;
            }
        }
        /// <summary>
        /// SetThing is started but not awaited: Unity runs it up to its first yield, so the first
        /// thing exists before the state change and the rest spawn during the following frames of
        /// the battle state.
        /// </summary>
        public void OnNextFight() {
            //关卡地图，close相比, isUseLastData模式下不会创建新的UI
            SetCamera();
            StartCoroutine(SetThing());
            Owner.m_StateManager.Change(InGameManager.State.NORMALBATTLE);
        }
    }
}
