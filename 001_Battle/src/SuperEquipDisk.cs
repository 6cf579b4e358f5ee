/*
 * Drives an artifact upgrade panel. SetData compares the artifact's level and sort with the
 * star-upgrade and level-upgrade tables and picks one of three states: star upgrade (status 0),
 * level evolution (status 1) or fully upgraded (status 2). For each state it fills the cost list,
 * sets the luck and success texts, and swaps panels and buttons by scaling them. Cost rows go into
 * listVo, which the tableView delegates wired in Awake read on every reload. The fields set here
 * (_ua, _cost, status, curSelect, isCanUpgrade, basu) are read later by the two click handlers, so
 * SetData must run before either handler sends its socket request.
 */
using GM;
using LitJson;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using Spine;
using DG.Tweening;
using FluorineFx;

public class SuperEquipDisk : SuperEquipDiskBase
{

    /// <summary>
    /// Shown while a star or level upgrade is still available. SetData swaps it with obj_fullPanel
    /// by setting localScale to one or zero rather than changing the active state.
    /// </summary>
    [SerializeField]
    private GameObject obj_upgradePanel;
    [SerializeField]
    private GameObject obj_fullPanel;
    [SerializeField]
    private GameObject pref_cell;
    [SerializeField]
    private Text txt_star_num;
    [SerializeField]
    private Text txt_succeed;
    [SerializeField]
    private TextMeshProUGUI txt_btn;
    /// <summary>
    /// Pressing this area shows tipLuck, and releasing it hides tipLuck again.
    /// </summary>
    [SerializeField]
    private PointDownUp tipLuckClickArea;
    [SerializeField]
    private GameObject tipLuck;
    [SerializeField]
    private GameObject obj_prop;
    [SerializeField]
    private GameObject obj_art;

    [SerializeField]
    private Image img_prop;
    [SerializeField]
    private Text txt_prop_name;
    [SerializeField]
    private Text txt_prop;
    [SerializeField]
    private Text txt_add;
    [SerializeField]
    private Image img_nextArt;
    /// <summary>
    /// Indexed by the third string GetAddProperty returns, which is "0" to "3", so it needs at
    /// least four entries.
    /// </summary>
    [SerializeField]
    private Sprite[] spr_prop;
    /// <summary>
    /// Searched by sprite name in the form "aid_nextLevel". For example, aid 3 at level 1 looks for
    /// "3_2".
    /// </summary>
    [SerializeField]
    private Sprite[] sprits;
    [SerializeField]
    private TextMeshProUGUI txt_upgradeInfo;

    private int curTimec;
    private static TableView.SizeOfIndex css;

    /// <summary>
    /// Wires the press-and-hold tip and the tableView delegates. The cell count always follows
    /// listVo, and every row has a fixed size of 150.
    /// </summary>
    protected override void Awake()
    {
        tipLuckClickArea.onPointerDown = () => {
            tipLuck.SetActive(true);
        };

        tipLuckClickArea.onPointerUp = () => {
            tipLuck.SetActive(false);
        };

        tableView.delegateNumberOfCells = (t) => {
            return listVo.Count;
        };
        tableView.delegateSizeOfIndex = (t, i) => {
            return 150;
        };

        // Reuses a dequeued cell when one exists and otherwise instantiates pref_cell. In both
        // cases Data is reassigned, so a recycled row shows the cost at index i and not its old
        // one.
        tableView.delegateTransformOfIndex = (t, i) => {
            RectTransform rt = t.DequeueReusabelCell(i);

            SuperEquipCostCell cell;
            if (rt == null)
            {
                rt = GameObject.Instantiate(pref_cell).gameObject.GetComponent<RectTransform>();
                cell = rt.gameObject.GetComponent<SuperEquipCostCell>();
            }
            else
            {
                cell = rt.gameObject.GetComponent<SuperEquipCostCell>();
            }

            cell.Data = listVo[i];

            return rt;
        };

    }

    /// <summary>
    /// Splits the cost string into one vo per entry. listVo is cleared first so rows from an
    /// earlier cost are not left behind, and then the table is reloaded.
    /// </summary>
    protected override void SetCostUI(string itemcost)
    {
        base.SetCostUI(itemcost);

        string[] sArr = itemcost.ToArray();

        listVo.Clear();
        for (int i = 0; i < sArr.Length; i++)
        {
            SuperEquipCostCellVo vo = new SuperEquipCostCellVo();
            vo.cost = sArr[i];
            listVo.Add(vo);
        }

        tableView.ReloadData();
    }

    public override void SetData(User_artifact ua, int index = -1)
    {

        // An inactive panel returns here before anything is stored, so _ua and curSelect keep
        // their previous values.
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        // An index of -1 selects ua.sort, clamped to the last spec index. For example, sort 5 with
        // 4 specs gives 3.
        if (index == -1)
        {
            int sel = ua.sort;
            sel = sel < ua.spec.Length ? sel : ua.spec.Length - 1;
            curSelect = sel;
        }
        else
        {
            curSelect = index;
        }

        _ua = ua;

        // A level 1 artifact with every point activated is offered evolution to level 2. Its cost
        // is built inline the same way SetCostUI builds it.
        if (ua.lv == 1 && DataPort.artifact.IsUserArtifactActivedAll(ua))
        {
            obj_fullPanel.transform.localScale = Vector3.zero;
            obj_upgradePanel.transform.localScale = Vector3.one;
            obj_prop.SetActive(false);
            Base_artifact_upgrade bau = null;
            bau = DataPort.artifact.ListBaseArtifactUpgrade.Find((d) =>
            {
                return d.aid == ua.aid && d.lv == 2;
            });
            if (bau != null)
            {
                string cost = bau.cost;
                _cost = cost;
                string[] sArry = cost.ToArray();
                listVo.Clear();
                for (int i = 0; i < sArry.Length; i++)
                {
                    SuperEquipCostCellVo vo = new SuperEquipCostCellVo();
                    vo.cost = sArry[i];
                    listVo.Add(vo);
                }
                tableView.ReloadData();

                SetEquipPointData(ua, ua.lv, -1);

                // Passing -1 for both values hides the luck and success texts.
                SetLuckAndSucceed(-1, -1);

                btn_upgrade.transform.localScale = Vector3.zero;
                btn_upgradeEvo.transform.localScale = Vector3.one;
                txt_upgradeInfo.transform.localScale = Vector3.one;

                // With isCanUpgrade false, SetPropertyDisplay colors the value as not upgradeable.
                // Status 1 routes the action to OnClickArtUpgrade.
                isCanUpgrade = false;

                status = 1;
            }

        }
        else if (ua.lv > 1)
        {
            obj_prop.SetActive(true);
            Base_artifact_star_upgrade basu = null;
            // Looks for the next star row at the current level (sort + 1). If there is none, the
            // row for the next level decides between evolution and fully upgraded.
            basu = DataPort.artifact.ListBaseArtifactStarUpgrade.Find((d) =>
            {
                return d.aid == ua.aid && d.lv == ua.lv && d.sort == ua.sort + 1;
            });

            if (basu == null)
            {
                Base_artifact_upgrade bau = null;
                bau = DataPort.artifact.ListBaseArtifactUpgrade.Find((d) =>
                {
                    return d.aid == ua.aid && d.lv == ua.lv + 1;
                });

                // With no next level either, the full panel is shown, status becomes 2, and the
                // early return skips SetPropertyDisplay and UpdateRedMessage.
                if (bau == null)
                {
                    obj_fullPanel.transform.localScale = Vector3.one;
                    obj_upgradePanel.transform.localScale = Vector3.zero;

                    SetEquipPointData(ua, ua.lv, curSelect);

                    status = 2;

                    return;
                }
                else
                {
                    obj_fullPanel.transform.localScale = Vector3.zero;
                    obj_upgradePanel.transform.localScale = Vector3.one;

                    txt_upgradeInfo.transform.localScale = Vector3.zero;

                    if (bau != null)
                    {
                        _cost = bau.cost;
                        SetCostUI(_cost);
                    }

                    SetEquipPointData(ua, ua.lv, curSelect);

                    SetLuckAndSucceed(-1, -1);

                    btn_upgrade.transform.localScale = Vector3.zero;
                    btn_upgradeEvo.transform.localScale = Vector3.one;

                    status = 1;

                    isCanUpgrade = false;
                }
            }
            else
            {
                // A star upgrade is available. The luck comes from the artifact, and the success
                // value comes from the row's per field.
                obj_fullPanel.transform.localScale = Vector3.zero;
                obj_upgradePanel.transform.localScale = Vector3.one;

                txt_upgradeInfo.transform.localScale = Vector3.one;

                _cost = basu.cost;
                SetCostUI(_cost);

                SetLuckAndSucceed(ua.luck, basu.per);

                SetEquipPointData(ua, ua.lv, curSelect);

                btn_upgrade.transform.localScale = Vector3.one;
                btn_upgradeEvo.transform.localScale = Vector3.zero;

                status = 0;

                // The upgrade is allowed only while the viewed point equals the artifact's current
                // sort. For example, sort 2 with curSelect 2 enables the button, while curSelect 1
                // greys it.
                isCanUpgrade = _ua.sort == curSelect;

                Func.SetGrey(btn_upgrade.gameObject, !isCanUpgrade);
            }
        }

        SetPropertyDisplay(ua, curSelect);

        UpdateRedMessage();
    }

    /// <summary>
    /// Refreshes the controller's current red status and then both red-message keys, the narrower
    /// upgrade key first.
    /// </summary>
    protected override void UpdateRedMessage()
    {
        SuperEquipController.instance.UpdateCurRedStatus();
        DataPort.redMessage.UpdateMessageByName("artifact/upgrade");
        DataPort.redMessage.UpdateMessageByName("artifact");
    }

    /// <summary>
    /// Finds the star row with sort index + 1 at the current level. It is stored in basu, which
    /// OnClickBtnUpgrade later captures for its failure message.
    /// </summary>
    protected override void SetPropertyDisplay(User_artifact ua, int index)
    {
        Base_artifact_star_upgrade viewTemplate = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(d => d.aid == ua.aid && d.sort == index + 1 && d.lv == ua.lv);

        if (viewTemplate != null)
        {
            basu = viewTemplate;
            Property pr = new Property();
            bool isRole = false;
            string ctype = string.Empty;
            int lanType = 327;
            // A non-empty property_role selects the role properties. Otherwise the hero properties
            // are used, and isRole also picks slot 0 or 1 of the disk totals below.
            if (!string.IsNullOrEmpty(viewTemplate.property_role))
            {
                //role
                isRole = true;
                pr.InitValueFromJson(viewTemplate.property_role);
                lanType = 327;
                ctype = Language.Get(10027);
            }
            else
            {
                //hero
                isRole = false;
                pr.InitValueFromJson(viewTemplate.property_hero);
                lanType = 328;
                ctype = Language.Get(10028);
            }

            string[] addPro = GetAddProperty(pr);

            // The parsed third element picks the stat icon, and SetNativeSize resizes the image to
            // that sprite.
            img_prop.sprite = spr_prop[int.Parse(addPro[2])];
            img_prop.SetNativeSize();

            // In Arabic, the name is built through a localized template instead of the prefix
            // being concatenated before the stat name.
            if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.ARABAIN)
            {
                txt_prop_name.text = Language.Get(lanType, new string[] { addPro[0] });
            }
            else
            {
                txt_prop_name.text = ctype + addPro[0];
            }

            //套装总加成属性

            Property[] tt = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort);

            Property cc = tt[isRole ? 0 : 1];

            // The color depends on isCanUpgrade, and the stat value is shown with a leading plus.
            txt_prop.text = "<color=#" + (isCanUpgrade ? "38BF13FF" : "99603BFF") + ">+" + addPro[1] + "</color>";
            txt_add.text = string.Empty;

        }

        // Whether a row exists for the next level decides whether the next-artifact preview is
        // shown.
        Base_artifact_upgrade viewTemplate2 = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);

        if (viewTemplate2 != null)
        {
            obj_art.SetActive(true);

            string aName = ua.aid + "_" + (ua.lv + 1);

            Sprite s = null;

            // The loop does not stop at a match, so the last match wins. If nothing matches, the
            // image gets a null sprite.
            for (int i = 0; i < sprits.Length; i++)
            {
                if (sprits[i].name.Equals(aName))
                {
                    s = sprits[i];
                }
            }

            img_nextArt.sprite = s;
        }
        else
        {
            obj_art.SetActive(false);
        }

    }

    /// <summary>
    /// Returns the stat name, the formatted value and a sprite index for the first positive stat,
    /// in the order hp, attack, pDef, mDef. If no stat is positive, it falls back to hp. For
    /// example, hp 0 and attack 120 give Attack, "120", "1".
    /// </summary>
    private string[] GetAddProperty(Property p)
    {
        if (p.hp > 0)
        {
            return new string[] { Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(p.hp), "0" };
        }
        else if (p.attack > 0)
        {
            return new string[] { Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(p.attack), "1" };
        }
        else if (p.pDef > 0)
        {
            return new string[] { Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(p.pDef), "2" };
        }
        else if (p.mDef > 0)
        {
            return new string[] { Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(p.mDef), "3" };
        }
        else
        {
            return new string[] { Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(p.hp), "0" };
        }
    }

    /// <summary>
    /// A value of -1 hides the text by scaling it to zero. Any other value is shown through its
    /// localized format.
    /// </summary>
    private void SetLuckAndSucceed(int luckValue, int succeedValue)
    {
        if (luckValue != -1)
        {
            txt_star_num.transform.localScale = Vector3.one;
            txt_star_num.text =Language.Get(10029, new string[] { luckValue.ToString() });
        }
        else
        {
            txt_star_num.transform.localScale = Vector3.zero;
        }


        if (succeedValue != -1)
        {
            txt_succeed.transform.localScale = Vector3.one;
            txt_succeed.text =Language.Get(10030, new string[] { succeedValue.ToString() });
        }
        else
        {
            txt_succeed.transform.localScale = Vector3.zero;
        }

    }

    /// <summary>
    /// 升星按钮
    /// </summary>
    public void OnClickBtnUpgrade()
    {
        // This time gate uses the same key as OnClickArtUpgrade, so a pending request from either
        // handler blocks both. The star-up reply marks the gate complete.
        if(!DataPort.timeDelay.IsTimeDelayComplete("SuperEquipDisk","Upgrade",2)){
            return;
        }
        // On the star path at level 2 or above, pressing while viewing a point other than the
        // current sort shows a tip and stops.
        if(_ua.lv >= 2 && _ua.sort != curSelect && status == 0){
            DataPort.tip.ViewSys(Language.Get(10031),false);
            return;
        }
        if (DataPort.artifact.IsUpgradeItemEnough(_cost))
        {
            string apistr = "Artifact.artifact_star_lvup";
            JsonData api_data = new JsonData();
            api_data["aid"] = _ua.aid;

            // The failure tip reads basuAPI, the row captured when the request is sent, rather
            // than whatever basu holds when the reply arrives.
            basuAPI = basu;

            SocketController.api(apistr, api_data, d =>
            {

                DataPort.timeDelay.SetTimeDelayComplete("SuperEquipDisk","Upgrade");

                if (d.Keys.Contains("isSuccess"))
                {

                    // The value is parsed from its string form. A value of 1 plays the star-up
                    // effect, and any other value shows the luck from the captured row.
                    int isSuccess = int.Parse(d["isSuccess"] + "");

                    if (isSuccess == 1)
                    {
                        // aid and sort are used as one-based indexes into superEquipPoint and its
                        // points. The guard skips the effect when either one is zero or below.
                        if (_ua.aid - 1 >= 0 && _ua.sort - 1 >= 0)
                        {
                            GameObject oo = superEquipPoint[_ua.aid - 1].PointObject(_ua.sort - 1);

                            //播放特效
                            if (oo != null)
                            {
                                // The effect is taken from the object pool, placed under the
                                // point, and given ObjectDestroyInPool with a 1.5 second delay.
                                GameObject eff = ObjectPoolManager.Spawn(effSuerEquipStarUp);
                                eff.layer = 12;
                                eff.transform.parent = oo.transform;
                                eff.transform.localPosition = new Vector3(0, 6, 31);
                                eff.transform.localScale = new Vector3(40, 40, 40);
                                eff.AddComponent<ObjectDestroyInPool>().delayTime = 1.5f;
                            }
                        }

                    }
                    else
                    {
                        DataPort.tip.ViewSys(Language.Get(10032, new string[] { basuAPI.luck.ToString() }), false);
                    }

                }
            }, true);
        }
        else
        {
            DataPort.tip.ViewSys(Language.Get(10033), false);
            return;
        }

        // 点击回调
        if (OnClickUpgrade != null)
        {
            OnClickUpgrade(_ua);
        }
    }

    public void OnClickArtUpgrade()
    {
        if(!DataPort.timeDelay.IsTimeDelayComplete("SuperEquipDisk","Upgrade",2)){
            return;
        }
        // Status 2 means no further level exists, so a tip is shown instead of a request.
        if (status == 2)
        {
            DataPort.tip.ViewSys(Language.Get(10034), false);
            return;
        }

        if (DataPort.artifact.IsUpgradeItemEnough(_cost) == false)
        {
            // 提示道具不足
            DataPort.tip.ViewSys(Language.Get(10033), false);
            return;
        }

        if (_ua != null)
        {
            Base_artifact_upgrade viewTemplate = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == _ua.aid && d.lv == _ua.lv + 1);

            // The role-level requirement comes from the next level's row. A player below it gets a
            // tip carrying the required level.
            if (viewTemplate != null && DataPort.user.GetUser().lv < viewTemplate.rolelv)
            {
                DataPort.tip.ViewSys(Language.Get(240, new string[] { Func.Obj2StringNumber(viewTemplate.rolelv) }), false);
                return;
            
            }
        }

        JsonData data = new JsonData();
        data["aid"] = _ua.aid;

        // Refreshing is held off during the request. The success view's Hide listener calls
        // SetData, restores needUpdate and then calls UpdateUIData, so the panel only updates once
        // that view is dismissed.
        SuperEquipController.instance.needUpdate = false;
        SocketController.api("Artifact.artifact_star_upgrade", data, d =>
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "SuperEquipUpgradeSucceed", ViewState.Show, this._ua, false, false, false, o =>
            {
                UIView v = o.GetComponent<UIView>();
                v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() => {
                    
                        SetData(_ua);
                        SuperEquipController.instance.needUpdate = true;
                        SuperEquipController.instance.UpdateUIData();
                });
            }, false);
        }, true);
        
    }

    private string NextUpgradeItem(User_artifact ua)
    {
        return _cost;
    }

    void Update()
    {
    }

    /// <summary>
    /// Opens the success view for _ua with no load callback, so needUpdate and the panel data are
    /// left untouched.
    /// </summary>
    public void TestSucceed()
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "SuperEquipUpgradeSucceed", ViewState.Show, _ua, false, false, false, null, false);

    }

}
