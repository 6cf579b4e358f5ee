/*
 * Shows the auto or manual battle state on a button, with a lock overlay in PvP or tutorial
 * fights, and can run a one-time tip for manual players. The instance becomes the singleton in
 * Awake only if none exists and clears that slot in OnDisable. Start and OnClick both re-read
 * GameInfo through SetData and redraw through View; OnClick does not change GameInfo.isAuto
 * itself. ViewTip is a coroutine that filters on fight type and a per-user PlayerPrefs flag before
 * starting ViewTipGobj, which waits for an async bundle load, shows the tip for three seconds and
 * destroys it.
 */
using Battle;
using Battle.Buff;
using M;
using M.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIAutoButton : BaseISingleton<UIAutoButton> {
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Sprite auto;
    [SerializeField]
    private Sprite handle;
    [SerializeField]
    private GameObject locker;
    private bool isAuto;
    /// <summary>
    /// Set by the load callback in ViewTipGobj. The coroutine polls it each frame, and nothing
    /// resets it afterwards.
    /// </summary>
    private bool end;
    public bool _lock {
        get { return GameInfo.fightSType.isPvp || FightTeachManager.isTeach; }
    }
    protected override void Awake() {
        if (BaseISingleton<UIAutoButton>.instance == null) {
            BaseISingleton<UIAutoButton>.instance = this;
        }
    }
    private void OnEnable() {
        if (this == BaseISingleton<UIAutoButton>.instance) {
        }
    }
    private void OnDisable() {
        if (this == BaseISingleton<UIAutoButton>.instance) {
            BaseISingleton<UIAutoButton>.instance = null;
        }
    }
    private void Start() {
        UpdateView();
        // Unsubscribed in OnDestroy so the static event stops calling this button once it is
        // destroyed.
        GameInfo.onStartControl += OnStartControl;
    }
    private void SetData() {
        // PvP always counts as auto, whatever GameInfo.isAuto holds.
        isAuto = GameInfo.fightSType.isPvp || GameInfo.isAuto;
    }
    private void View() {
        if (isAuto) {
            icon.sprite = auto;
        } else {
            icon.sprite = handle;
        }
        locker.SetActive(_lock);
    }
    private void OnStartControl() {
    }
    public IEnumerator ViewTip() {
        if (isAuto) {
            yield break;
        }
        int uid = 0;
        if (DataPort.user != null && DataPort.user.data != null) {
            uid = DataPort.user.data.uid;
        }
        // The key joins the pref name with the user id, so each account sees the tip once. Without
        // user data the id is 0.
        int tiped = PlayerPrefs.GetInt(GamePrefs.AutoTiped.ToString() + uid, 0);
        if(tiped == 1) {
            yield break;
        }
        if (!GameInfo.fightSType.isCopy) {
            yield break;
        }
        FightStartCommon fs = GameInfo.fightSType.fightStartCommon;
        if (fs.isAct) {
            yield break;
        }
        User_copy copy = fs.data as User_copy;
        if (copy.copyID == 2021) {
            // The flag is written before the tip shows, so leaving the fight mid-tip still counts
            // as shown.
            PlayerPrefs.SetInt(GamePrefs.AutoTiped.ToString() + uid, 1);
            yield return StartCoroutine(ViewTipGobj());
        }
    }
    private IEnumerator ViewTipGobj() {
        TeachTip tip = null;
        AppLoad.LoadAsset(new string[] { "town/ui", "fight/ui" }, "Fight", delegate () {
            end = true;
            GameObject go = LoadManager.GetBundleAsset<GameObject>("fight/eff", "fx_skill");
            if(go != null) {
                go = Instantiate(go);
                go.transform.SetParent(transform, false);
            }
            go = LoadManager.GetBundleAsset<GameObject>("fight/ui", "TipTeach");
            tip = go.GetComponent<TeachTip>();
            if (tip != null) {
                tip.SetData(TeachTipType.Auto);
                // Instantiating the component clones its whole object and returns the clone's
                // TeachTip. The later Destroy therefore removes the clone, not the prefab.
                tip = Instantiate(tip);
                tip.transform.SetParent(BaseISingleton<InGameManager>.I.fightEntrance.fightUI.transform, false);
            }
        });
        while (!end) {
            yield return null;
        }
        // WaitForSeconds runs on scaled time, so a slowed or paused fight keeps the tip up longer.
        yield return new WaitForSeconds(3f);
        Destroy(tip.gameObject);
    }
    private void UpdateView() {
        SetData();
        View();
    }
    public void OnClick() {
        UpdateView();
    }
    protected override void OnDestroy() {
        GameInfo.onStartControl -= OnStartControl;
        base.OnDestroy();
    }
}
