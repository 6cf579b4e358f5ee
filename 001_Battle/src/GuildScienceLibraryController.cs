/*
 * Hosts two science tabs, the guild science list and the personal science page, and shows the
 * user's consCoin and strength totals above them. Each page is instantiated from its prefab the
 * first time its tab is chosen, then parented into LoadContainer and recorded in dicGameObject;
 * after that, switching only changes which recorded page is active. Both pages get UpdateCost as
 * their onUpgradeData callback, so the totals refresh after an upgrade. A static Instance is set
 * in Awake and cleared in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildScienceLibraryController : MonoBehaviour {
    [SerializeField] private GuildScienceListController prefScience;
    [SerializeField] private GuildSciencePersonalController prefPerson;

    private GuildScienceListController scienceListController;
    private GuildSciencePersonalController personListController;

    [SerializeField] private Transform LoadContainer;
    [SerializeField] private TabController tab;

    private GuildScienceOpenType openType; //对应类型

    private Dictionary<GuildScienceOpenType, GameObject> dicGameObject; //已打开过的对象

    [SerializeField] private Text txt_consCoin;//贡献值
    [SerializeField] private Text txt_strength;//体力

    public static GuildScienceLibraryController Instance;

    void Awake() {
        dicGameObject = new Dictionary<GuildScienceOpenType, GameObject>();
        Instance = this;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void UpdateCost() {
        this.txt_consCoin.text = Func.Obj2StringNumber(DataPort.user.GetUser().consCoin);
        this.txt_strength.text = Func.Obj2StringNumber(DataPort.user.GetUser().strength);
    }

    public void OnBeforeShow() {
        var _openType = UIViewPipeline.Get("GuildScienceList", false);
        // If no value was passed through the pipeline, the guild tab opens.
        openType = _openType == null ? GuildScienceOpenType.Guild : (GuildScienceOpenType)_openType;
        // isFirstEnter is true because openType was just set to this same type; without it the
        // early return would leave the page unbuilt.
        SwitchPage((int)openType, true);
        UpdateCost();
    }

    void OnDestroy() {
        dicGameObject.Clear();
        if (scienceListController != null) {
            Destroy(scienceListController.gameObject);
        }
        scienceListController = null;

        if (personListController != null) {
            Destroy(personListController.gameObject);
        }
        personListController = null;

        Instance = null;
    }

    //打开page
    public void SwitchPage(int type) {
        SwitchPage(type, false);
    }

    public void SwitchPage(int type, bool isFirstEnter) {
        // Choosing the active tab again does nothing unless this is the initial show.
        if ((int)openType == type && isFirstEnter == false) {
            return;
        }
        // A type that matches neither case leaves newKey at Guild, so the loop below shows the
        // guild page if it was built and hides the rest, while openType stays unchanged.
        GuildScienceOpenType newKey = GuildScienceOpenType.Guild;
        switch (type) {
            case (int)GuildScienceOpenType.Guild:
                if (scienceListController == null) {
                    scienceListController = Instantiate(prefScience);
                }

                newKey = openType = GuildScienceOpenType.Guild;
                // Parenting and callback wiring happen only on a page's first visit; later visits
                // reuse the recorded object.
                if (!dicGameObject.ContainsKey(newKey)) {
                    dicGameObject.Add(newKey, scienceListController.gameObject);

                    scienceListController.transform.SetParent(LoadContainer, false);
                    scienceListController.onUpgradeData = UpdateCost;
                }

                break;

            case (int)GuildScienceOpenType.Personal:
                if (personListController == null) {
                    personListController = Instantiate(prefPerson);
                }

                newKey = openType = GuildScienceOpenType.Personal;

                if (!dicGameObject.ContainsKey(newKey)) {
                    dicGameObject.Add(newKey, personListController.gameObject);
                    personListController.transform.SetParent(LoadContainer, false);

                    personListController.onUpgradeData = UpdateCost;
                }
                break;
        }
        foreach (GuildScienceOpenType key in dicGameObject.Keys) {
            if (key == newKey) {
                dicGameObject[newKey].SetActive(true);
            }
            else {
                dicGameObject[key].SetActive(false);
            }
        }
    }

    public void OnClickClose() {
        MainController.CloseUI("GuildScienceList");
    }
}
