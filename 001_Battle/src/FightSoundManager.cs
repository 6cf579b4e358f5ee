/*
 * Battle audio. SetBgms turns the fight's comma-separated music names into flat bundle/clip pairs,
 * and AddRole collects role names whose voice prefabs live in ASSETBUNDLEKEY; both push bundle
 * names into GameInfo.resourcesOthers so the fight loader downloads them. Init then builds the
 * singleton under InGameManager, which instantiates the music holders and indexes each role's
 * SoundRole for PlaySound. PlayBgm picks a playlist for the current wave and part. InitData must
 * run before AddRole, since roles starts null, and Init does nothing unless SetBgms has created
 * bgms.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetBundles;
using M;
using M.Common;

public class FightSoundManager : M.BaseISingleton<FightSoundManager> {
    /**
    战斗音频，该用哪个直接传进来，该方法的父类可能是中转参数的
    注：1.临时方案，暂时只考虑一种战斗音频能同时播放，以后会扩充
    2..具体每场战斗用的哪个音频，挂个显示模块，在场景里直接表现，手动挂一个脚本表示哪个音频，战斗时播放
    3.每个音频 挂个物体上
    4.清理音频播放器不是销毁（可能以后考虑清理时销毁，毕竟创建也需要时间），放入对象池，只是隐藏，鉴于音频文件都不超过1M，该文件夹加载不会大于50M，暂时不考虑清除问题
    5.既然挂了物体上，音频是否可以做成AB包形式
    */
    public static List<string> bgms;
    /// <summary>
    /// Role names already requested; AddRole uses it to skip duplicates, and _Init loads one voice
    /// prefab per entry.
    /// </summary>
    public static List<string> roles;
    public const string ASSETBUNDLEKEY = "audionolang/role";
    private Transform m_transform;
    private Dictionary<string, SoundRole> dicRoleSound;
    private bool isSilentInit = false;
    private int stateSilent = 0;
    /// <summary>
    /// Frame countdown for Update: the silent-mode check runs on the first frame and then once
    /// every 150 frames.
    /// </summary>
    private int _judge = 0;

    //战斗开始初始化
    protected override void Awake() {
        base.Awake();
        // Silent state is captured once on wake; _Init and Update compare against this snapshot.
        isSilentInit = isSilent;
        m_transform = transform;
    }

    public static void InitData() {
        roles = new List<string>();
    }

    public static void AddResources() {
        for (int i = 0; i < GameInfo.listRole.Count; i++) {
            AddRole(GameInfo.listRole[i].name);
            // A role with a ride also requests the voice entry named by the ride's urlPic;
            // _totWaveEmeny below is read without a null check.
            if (GameInfo.listRole[i].ride != 0) {
                Base_ride br = DataPort.ride.SelectFirstBase(GameInfo.listRole[i].ride);
                AddRole(br.urlPic);
            }
        }
        for (int i = 0; i < GameInfo._totWaveEmeny.Count; i++) {
            AddRole(GameInfo._totWaveEmeny[i].name);
            if (GameInfo._totWaveEmeny[i].ride != 0) {
                Base_ride br = DataPort.ride.SelectFirstBase(GameInfo._totWaveEmeny[i].ride);
                AddRole(br.urlPic);
            }
        }
    }
    public static void AddRole(string name) {
        if (roles.Contains(name)) return;
        roles.Add(name);
        // The bundle key is appended once per new role, so resourcesOthers can hold it several
        // times.
        GameInfo.resourcesOthers.Add(ASSETBUNDLEKEY);
    }

    //    确实要播放时激活
    private void _Init() {
        // Created before the silent check, so in silent mode PlaySound finds an empty dictionary
        // and plays nothing.
        dicRoleSound = new Dictionary<string, SoundRole>();
        if (isSilentInit)
            return;
        // bgms holds pairs, entry 2i the bundle and 2i+1 the asset: ["audionolang/ui", "Bgm1",
        // "audionolang/ui", "BgmBoss"] instantiates Bgm1 and BgmBoss under this object.
        for (int i = 0, max = bgms.Count / 2; i < max; i++) {
            string abName = bgms[i * 2];
            string name = bgms[i * 2 + 1];
            GameObject obj = LoadManager.GetBundleAsset<GameObject>(abName, name);
            obj = Instantiate(obj);
            obj.transform.SetParent(m_transform);//啥也不干， 只放着音源等，即将播放的音源已经被播放中挂载在播放者名下
        }
        for (int i = 0; i < roles.Count; i++) {
            if (!dicRoleSound.ContainsKey(roles[i])) {
                GameObject obj = null;
                string path = roles[i];

                // Exceptions from the lookup are swallowed and treated as a missing prefab, which
                // logs an error and skips the role.
                try {
                    obj = LoadManager.GetBundleAsset<GameObject>(ASSETBUNDLEKEY, path.ToLower()); // 编辑器下这里会报错，无关紧要, 现在还没有配音的配置
                } catch {

                }
                if (obj == null) {
                    Debug.LogError(ASSETBUNDLEKEY + ":没有SoundRole数据");
                    continue;
                }
                obj = Instantiate(obj);
                obj.transform.SetParent(m_transform);
                SoundRole sr = obj.GetComponent<SoundRole>();
                if (sr != null) {
                    // Stored under the name as given while the asset is looked up lowercased, so
                    // PlaySound must pass the same role name.
                    dicRoleSound.Add(path, sr);
                } else {
                    Debug.LogError(ASSETBUNDLEKEY + ":没有SoundRole数据");
                }
            }
        }
    }
    public void PlaySound(string roleName, string soundName) {
        if (dicRoleSound == null)
            return;
        if (!dicRoleSound.ContainsKey(roleName)) {
            return;
        }
        AudioClip ac = dicRoleSound[roleName].GetClip(soundName);
        if (ac == null) {
            return;
        }
        SoundManager.I.PlayKeySound2D(ac);
    }
    /**static init*/
    public static void Init() {
        // Unity runs Awake inside AddComponent, so the instance already has its silent snapshot
        // and transform when _Init runs.
        if (bgms != null) {
            GameObject obj = new GameObject("Bgms");
            obj.AddComponent<FightSoundManager>();
            obj.transform.SetParent(BaseISingleton<Battle.InGameManager>.I.transform);
            I._Init();
        }
    }

    public static void SetCopyDefalutBgm(FightStartCommon fs, Base_copy copy) {
        // Tower defense copies use BgmTower; others use Bgm plus the copy part, so part 3 gives
        // Bgm3.
        if (fs.curFight.isTowerDefense) {
            fs.defalutBgm = "BgmTower";
        } else {
            fs.defalutBgm = "Bgm" + copy.part;
        }
    }
    public static void SetPveDefalutBgm(FightStartPve data) {
        FightData fightData = data.curFight;
        List<string> list = new List<string>();
        // Wave 0 adds its own bgm or the current default, and later waves add theirs only when
        // set: waves "", "BgmA", "" with default "Bgm2" give ["Bgm2", "BgmA"].
        System.Action<FightData> action = delegate (FightData fd) {
            for (int i = 0, max = fd.listWave.Count; i < max; i++) {
                if (i == 0) {
                    if (!string.IsNullOrEmpty(fd.listWave[i].bgm)) {
                        list.Add(fd.listWave[i].bgm);
                    } else {
                        list.Add(data.defalutBgm);
                    }
                } else {
                    if (!string.IsNullOrEmpty(fd.listWave[i].bgm)) {
                        list.Add(fd.listWave[i].bgm);
                    }
                }
            }
        };
        // When a next fight is queued, every fight in the chain adds its waves, in order.
        if (GameInfo.isHaveNextFight) {
            foreach (var item in data.fightData.jData.listFights) {
                action(item);
            }
        } else {
            action(fightData);
        }
        

        // Becomes the comma-separated default that SetBgms and PlayBgm split again.
        data.defalutBgm = list.ToArray().ToString(",");
    }

    /**create and init*/
    public static void SetBgms(FightStartTypeVo data) {
        string[] arr = data.defalutBgm.ToArray(',', true, true);
        string abName = "audionolang/ui";
        bgms = new List<string>();
        // In silent mode bgms stays an empty list, so Init still creates the object while PlayBgm
        // returns at once.
        if (isSilent)
            return;
        for (int i = 0; i < arr.Length; i++) {
            bgms.Add(abName);
            bgms.Add(arr[i]);
            GameInfo.resourcesOthers.Add(abName);
        }
    }

    public static void PlayBgm(bool first = false) {
        if (bgms == null || bgms.Count == 0)
            return;
        string curBgm = string.Empty;
        string[] arrBgms = GameInfo.fightSType.fightStartType.defalutBgm.ToArray(',', true, true);
        if (GameInfo.fightSType.isPve) {
            int curWave = FightWaveManager.I.curWave;
            int curPart = FightWaveManager.I.curPart;
            if (curWave == 0 && curPart == 0) {//0波次par0，一定播放第一个音乐//first一定播放第0个
                curBgm = arrBgms[0];
            } else {
                // Walks back through earlier parts of the wave until a part sets its bgm.
                for (int k = curPart; k >= 0 && string.IsNullOrEmpty(curBgm); k--) {
                    // Wave 1 at part 2, with empty bgm on parts 2 and 1, plays part 0's bgm; if
                    // every part is empty, the first default plays only when first is true,
                    // otherwise nothing starts.
                    curBgm = FightWaveManager.I.GetPartData(curWave, k).bgm;
                }
                if (first && string.IsNullOrEmpty(curBgm)) {
                    curBgm = arrBgms[0];
                }
            }
        } else {

            curBgm = arrBgms[0];
        }
        if (!string.IsNullOrEmpty(curBgm)) {
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist(curBgm);
        }
    }
    public static void StopBgm() {
        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
    }


    private static bool isSilent {
        get {
            return com.pelsalio.starutil.StarUtil.IsSilentMode();
        }
    }

    private void Update() {
        if ((_judge -= 1) > 0) {
            return;
        }
        _judge = 150;
        if (!isSilentInit)
            return;
        // Only when the game started silent: the tip shows once per change to non-silent, and
        // stateSilent returns to 0 while silent so a later change shows it again.
        if (!isSilent) {
            if (stateSilent == 0) {
                DataPort.tip.ViewSys(Language.Get(44045), false);
            }
            stateSilent = 1;
        } else {
            stateSilent = 0;
        }
    }
}
