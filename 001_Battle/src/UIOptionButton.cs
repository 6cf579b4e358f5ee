/*
 * Shows a lock overlay on the options button in PvP or tutorial fights, checked once in Start.
 * Like the auto button, it becomes the singleton in Awake only if none is set and clears that slot
 * in OnDisable.
 */
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;

public class UIOptionButton : BaseISingleton<UIOptionButton> {
    [SerializeField]
    private GameObject locker;
    public bool _lock {
        get { return GameInfo.fightSType.isPvp || FightTeachManager.isTeach; }
    }
    protected override void Awake() {
        if (BaseISingleton<UIOptionButton>.instance == null) {
            BaseISingleton<UIOptionButton>.instance = this;
        }
    }
    private void OnEnable() {
        if (this == BaseISingleton<UIOptionButton>.instance) {
        }
    }
    private void OnDisable() {
        if (this == BaseISingleton<UIOptionButton>.instance) {
            BaseISingleton<UIOptionButton>.instance = null;
        }
    }
    void Start() {
        UpdateView();
    }
    private void View() {
        locker.SetActive(_lock);
    }
    private void UpdateView() {
        View();
    }
}
