/*
 * Drives the main role's skill panel. UpdateUI reads the role's skills from Data, then creates or
 * reuses one cell per skill slot and one icon per equipped slot, and refreshes the skill-point
 * text and red dots. OnEnable registers drag-and-drop callbacks, which send Skill.ChangeSkill to
 * the server. Learn and upgrade actions, from a cell or from the floating tip, send their own
 * requests. Each of these requests calls UpdateUI when the server replies. Data must be set, as
 * OnBeforeShow does, before UpdateUI runs. The cell cache and the tip instance live across
 * refreshes and are destroyed in OnDisable or OnDestroy.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using TMPro;
using M;
using M.Common;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroSkillControllerMainRole : UIDataController<User_pet> {

    //技能栏
    [SerializeField]
    private GameObject skillEquipedPanel;
    /// <summary>
    /// Overwritten with data.Skills at the start of each UpdateUI, so any value set in the
    /// inspector is replaced.
    /// </summary>
    [SerializeField]
    private List<User_skill> dataList;
    [SerializeField]
    private TableView tbView;
    [SerializeField]
    private RectTransform prefabSuperCell;
    [SerializeField]
    private RectTransform prefabCell;
    [SerializeField]
    private RectTransform prefabSkillIcon;
    [SerializeField]
    private GameObject[] preEffSkill;
    [SerializeField]
    private FollowObjTarget[] transEquipedSkill;

    [SerializeField]
    private TextMeshProUGUI txtSkillLeastInfo;

    [SerializeField]
    private AudioClip audioSkillEquip;
    [SerializeField]
    private AudioClip audioUpgradeAndStudy;

    [SerializeField]
    HeroSkillCell_MainRole[] heroSkillCellMainRoles;
    [SerializeField]
    private Transform mysteryUpgradeCell;   //秘法升级
    [SerializeField]
    Transform[] normalSkillCellTrans;
    [SerializeField]
    private GameObject obj_skillPoint;
    [SerializeField]
    private GameObject tipSkillInfo;
    /// <summary>
    /// Created on first use by OnShowSkillInfo and reused after that; destroyed in OnDisable and
    /// OnDestroy.
    /// </summary>
    private TipSkillInfo tipSkillInfoInstnce;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static HeroSkillControllerMainRole Instance;

    /// <summary>
    /// Refreshes only the skill-point text, without rebuilding cells or icons.
    /// </summary>
    public void UpdateSkillTime() {
        UpdateUISkillPoint();
    }

    void Awake() {
        Instance = this;
        heroSkillCellMainRoles = new HeroSkillCell_MainRole[9];
        for(int i = 0; i < 9; i++) {
            heroSkillCellMainRoles[i] = null;
        }

        //取消显示技能点
        if(VersionInit.Instance.versionVo.skillType == VersionEnum.SkillType.SkillInfoYes) {
            if(obj_skillPoint != null) {
                obj_skillPoint.SetActive(false);
            }
        }
    }

    protected void OnBeforeShow() {
        //飘字引导
        WeakTip.NextStep("clickSkillPanel");

        // UpdateUI and every request callback read this role object.
        Data = DataPort.user.Role;
    }

    protected void OnAfterShow() {
        Teach.StepNext();
    }

    void OnEnable() {
        // Drag callbacks are registered under key 2, and each handler ignores any FollowObjRes
        // whose tag is not 2; OnDisable removes the same key.
        FollowObjVoSetting vo = new FollowObjVoSetting();
        vo.onNewRes = OnNewSkillIcon;
        vo.onPutRes = OnPutSkillIcon;
        vo.onRemoveRes = OnRemoveSkillIcon;
        vo.onReplaceRes = OnReplaceSkillIcon;
        FollowObjVo.AddSetting(2, vo);
    }

    void OnDisable() {
        FollowObjVo.RemoveSetting(2);

        if(tipSkillInfoInstnce != null) {
            GameObject.Destroy(tipSkillInfoInstnce.gameObject);
            tipSkillInfoInstnce = null;
        }
    }

    private void HandlerListOpenSkills(List<User_skill> data) {
        this.dataList = data;
    }

    public override void UpdateUI() {
        // Refreshes dataList from the current Data before building cells.
        HandlerListOpenSkills(data.Skills);

        //打开的技能纯显示技能pre
        foreach(User_skill skill in dataList) {
            // The Mystery-type skill always goes into cell 0 under normalSkillCellTrans[0] and
            // uses the super-cell prefab.
            if(skill.BSkill.type == (int)SkillType.Mystery) {
                HeroSkillCell_MainRole mCell;
                if(heroSkillCellMainRoles[0] == null) {
                    mCell = GameObject.Instantiate(prefabSuperCell)
                        .GetComponent<HeroSkillCell_MainRole>();
                    mCell.transform.SetParent(normalSkillCellTrans[0].transform, false);
                    heroSkillCellMainRoles[0] = mCell;
                }

                mCell = heroSkillCellMainRoles[0];

                //升级
                mCell.onUpgrade = OnUpgradeSkill;
                //学习
                mCell.onLearn = OnLearnSkill;

                // The show/hide info callbacks are set only while null. Whichever mode first fills
                // a cell keeps its handlers: this controller's tip for SkillInfoYes,
                // HeroUpgrade_MainRole's for SkillInfoNo.
                switch(VersionInit.Instance.versionVo.skillType) {
                    case VersionEnum.SkillType.SkillInfoYes:
                        if(mCell.OnHideUserSkillInfo == null)
                            mCell.OnHideUserSkillInfo = OnHideSkillInfo;

                        if(mCell.OnShowUserSkillInfo == null)
                            mCell.OnShowUserSkillInfo = OnShowSkillInfo;
                        break;
                    case VersionEnum.SkillType.SkillInfoNo:
                        if(mCell.OnHideUserSkillInfo == null)
                            mCell.OnHideUserSkillInfo = HeroUpgrade_MainRole.instance.OnHideSkillInfo;

                        if(mCell.OnShowUserSkillInfo == null)
                            mCell.OnShowUserSkillInfo = HeroUpgrade_MainRole.instance.OnShowSkillInfo;
                        break;
                }
                mCell.userPet = data;
                heroSkillCellMainRoles[0].Data = skill;
                continue;
            } else if(skill.BSkill.sort <= normalSkillCellTrans.Length) {
                HeroSkillCell_MainRole mCell;

                if(heroSkillCellMainRoles[skill.BSkill.sort - 1] == null) {
                    mCell = GameObject.Instantiate(prefabCell)
                        .GetComponent<HeroSkillCell_MainRole>();
                    mCell.transform.SetParent(normalSkillCellTrans[skill.BSkill.sort - 1].transform, false);
                    heroSkillCellMainRoles[skill.BSkill.sort - 1] = mCell;
                }

                mCell = heroSkillCellMainRoles[skill.BSkill.sort - 1];

                //升级
                mCell.onUpgrade = OnUpgradeSkill;

                //学习
                mCell.onLearn = OnLearnSkill;

                switch(VersionInit.Instance.versionVo.skillType) {
                    case VersionEnum.SkillType.SkillInfoYes:
                        if(mCell.OnHideUserSkillInfo == null)
                            mCell.OnHideUserSkillInfo = OnHideSkillInfo;

                        if(mCell.OnShowUserSkillInfo == null)
                            mCell.OnShowUserSkillInfo = OnShowSkillInfo;
                        break;
                    case VersionEnum.SkillType.SkillInfoNo:
                        if(mCell.OnHideUserSkillInfo == null)
                            mCell.OnHideUserSkillInfo = HeroUpgrade_MainRole.instance.OnHideSkillInfo;

                        if(mCell.OnShowUserSkillInfo == null)
                            mCell.OnShowUserSkillInfo = HeroUpgrade_MainRole.instance.OnShowSkillInfo;
                        break;
                }
                mCell.userPet = data;
                mCell.Data = skill;
            }
        }

        //显示出战技能
        List<User_skill> equipedSkill = Data.Skills.FindAll(d => d.equip > 0 && d.BSkill.type != (int)SkillType.Mystery);
        // Slots 1 to 3 are checked in order. For example, a skill with equip = 2 fills
        // transEquipedSkill[1], and an empty slot 3 has its old icon destroyed.
        for(int i = 1; i <= 3; i++) {
            User_skill skill = equipedSkill.Find(d => d.equip == i);
            if(skill != null) {
                // 初始
                FollowObjTarget target = transEquipedSkill[skill.equip - 1];
                // An icon already under the target is reused, so repeated UpdateUI calls only
                // rebind data instead of stacking icons.
                HeroSkillIcon icon = target.GetComponentInChildren<HeroSkillIcon>();
                if(icon == null) {
                    icon = GameObject.Instantiate(prefabSkillIcon).GetComponent<HeroSkillIcon>();
                    Transform tf = icon.transform;
                    tf.SetParent(target.transform);
                    tf.localPosition = Vector3.zero;
                    tf.localScale = Vector3.one;
                    // The new icon is attached with SetTarget(target, false); removal uses true.
                    icon.GetComponent<FollowObjRes>().SetTarget(target, false);
                }
                // 更新数据
                icon.UserSkill = skill;
                icon.HideBackground(true);
            } else {
                // 销毁
                FollowObjTarget target = transEquipedSkill[i - 1];
                if(target.curRes != null) {
                    // The icon is detached from its target before being destroyed.
                    target.curRes.SetTarget(target, true);
                    GameObject.Destroy(target.curRes.gameObject);
                }
            }
        }

        //引导
        if(TeachStepManage.IsTeach()) {
            // During the tutorial, drag targets on the first two equip slots are disabled.
            for(int i = 0; i < 2; i++) {
                transEquipedSkill[i].GetComponent<FollowObjTarget>().enabled = false;
            }
        }

        UpdateUISkillPoint();
        RedMessageActivity();
    }

    void UpdateUISkillPoint() {
        // The skill-point text is written only when Data is the role.
        if(Data.IsRole()) {
            txtSkillLeastInfo.text = FormatSkillPoint();
        }
    }

    private string FormatSkillPoint() {
        int num = DataPort.user.GetUser().skillNum;
        // The count is green when points remain and white at zero; both the colour and the count
        // are passed as arguments to string 12038.
        string color = num > 0 ? "00ff00ff" : "ffffffff";
        return Language.Get(12038, new string[] { color, num.ToString() }, '*');
    }

    // 红点提示
    private void RedMessageActivity() {
        // 技能升级/学习 目前用作主角
        DataPort.redMessage.UpdateMessageByName("role/upgradeSkill/study");
        DataPort.redMessage.UpdateMessageByName("role/upgradeSkill");
        DataPort.redMessage.UpdateMessageByName("role");
    }

    /// <summary>
    /// Unlocks a skill by its sort. On reply it plays effect 1 at the cell position for 3 seconds,
    /// rebuilds the UI, plays sounds and advances both tutorial systems.
    /// </summary>
    private void OnLearnSkill(HeroSkillCell_MainRole sc, Vector3 skillPosition) {
        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        param["sort"] = sc.Data.BSkill.sort;

        SocketController.api("Skill.UnlockRoleSkill", param, j => {
            GameObject preEff = ObjectPoolManager.Spawn(preEffSkill[1]);
            Transform tf = preEff.transform;
            tf.parent = this.transform;
            tf.position = skillPosition;
            preEff.AddComponent<ObjectDestroyInPool>().delayTime = 3;
            UpdateUI();
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioUpgradeAndStudy);
            //学习引导（钻石）
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");

            Teach.StepNext();
            WeakTip.NextStep("TskillEnd");
        });
    }

    //升级技能
    private void OnUpgradeSkill(HeroSkillCell_MainRole sc, Vector3 position) {
        //升级技能引导
        WeakTip.NextStep("XXOOa");

        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        param["pid"] = sc.Data.pid;
        param["skillid"] = sc.Data.skillid;

        // The local skill-point count gates the request; at zero only tip 12039 is shown.
        if(DataPort.user.GetUser().skillNum > 0) {
            SocketController.api("Skill.UpdateSkillLv", param, j => {
                GameObject preEff = ObjectPoolManager.Spawn(preEffSkill[0]);
                Transform tf = preEff.transform;
                tf.parent = this.transform;
                tf.position = position;
                preEff.AddComponent<ObjectDestroyInPool>().delayTime = 3;
                // UpdateUI runs after the server reply so the cell reads the new level.
                UpdateUI();
                BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioUpgradeAndStudy);

                //主角技能升级（金币）
                Teach.StepNext();
            });
        } else {
            DataPort.tip.ViewSys(Language.Get(12039));
        }
    }

    //重置所有装备技能
    public void OnClickResetEquipedSkill() {
        WeakTip.NextStep("XXOOa");
        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        for(int i = 0; i < transEquipedSkill.Length; i++) {
            if(transEquipedSkill[i].curRes != null) {
                JsonData val = new JsonData();
                val.SetJsonType(JsonType.Object);
                val["remove"] = 1;
                param[transEquipedSkill[i].index.ToString()] = val;
            }
        }
        SocketController.api("Skill.ChangeSkill", param, j => {
            HandlerListOpenSkills(data.Skills);
            // Icons are destroyed before UpdateUI so it recreates only the slots the server still
            // reports as equipped.
            DestroyEquipsSkills();
            UpdateUI();
        });
    }

    /// <summary>
    /// Detaches and destroys every slot's icon and clears curRes so the slot reads as empty.
    /// </summary>
    private void DestroyEquipsSkills() {
        for(int i = 0; i < transEquipedSkill.Length; i++) {
            FollowObjTarget target = transEquipedSkill[i];
            if(target.curRes != null) {
                target.curRes.SetTarget(target, true);
                GameObject.Destroy(target.curRes.gameObject);
                target.curRes = null;
            }
        }
    }

    /// <summary>
    /// Called when dragging from a cell creates a new icon. It binds the icon to the skill of the
    /// cell that is the drag handle's parent.
    /// </summary>
    private void OnNewSkillIcon(FollowObjDrag drag, FollowObjRes res) {
        if(res.tag != 2) return;
        HeroSkillIcon icon = res.GetComponent<HeroSkillIcon>();
        if(icon == null) return;
        HeroSkillCell_MainRole sc = drag.transform.parent.GetComponent<HeroSkillCell_MainRole>();
        icon.UserSkill = sc.Data;
        icon.HideBackground(true);
    }

    /// <summary>
    /// Sends one entry, keyed by the index of the slot the icon was dropped on, with the dragged
    /// skill's id.
    /// </summary>
    private void OnPutSkillIcon(FollowObjTarget lastTarget, FollowObjRes res) {
        if(res.tag != 2) return;
        //拖动引导
        WeakTip.NextStep("XXOOa");
        HeroSkillIcon icon = res.GetComponent<HeroSkillIcon>();

        // 请求技能
        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        JsonData val = new JsonData();
        val.SetJsonType(JsonType.Object);
        val["skillid"] = icon.UserSkill.skillid;
        // res.curTarget must be set by the time this callback fires, or reading its index fails.
        param[res.curTarget.index.ToString()] = val;
        SocketController.api("Skill.ChangeSkill", param, j => {
            // 播放音效
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioSkillEquip);
            // 播特效
            Transform from = res.gameObject.GetComponent<Transform>();
            ObjectPoolManager.Spawn(preEffSkill[2], from, 2f);
            UpdateUI();

            Teach.StepNext();
        });
    }

    /// <summary>
    /// Both icons must carry tag 2. Each icon's skill id is written under the index of its own
    /// current target. An icon with no target keeps index -1 and is left out, so the request may
    /// hold one, two or no entries.
    /// </summary>
    private void OnReplaceSkillIcon(FollowObjRes from, FollowObjRes to) {
        if(from.tag != 2 || to.tag != 2) return;
        //拖动引导
        WeakTip.NextStep("XXOOa");

        // 请求技能
        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        HeroSkillIcon fromIcon = from.GetComponent<HeroSkillIcon>();
        HeroSkillIcon toIcon = to.GetComponent<HeroSkillIcon>();
        int fromIdx = -1;
        int toIdx = -1;
        // 为 from 设定 to 技能
        JsonData fromData = new JsonData();
        fromData.SetJsonType(JsonType.Object);
        fromData["skillid"] = fromIcon.UserSkill.skillid;
        // 为 to 设定 from 技能
        JsonData toData = new JsonData();
        toData.SetJsonType(JsonType.Object);
        toData["skillid"] = toIcon.UserSkill.skillid;

        if(from.curTarget != null) fromIdx = from.curTarget.index;
        if(to.curTarget != null) toIdx = to.curTarget.index;
        if(fromIdx != -1) param[fromIdx.ToString()] = fromData;
        if(toIdx != -1) param[toIdx.ToString()] = toData;

        SocketController.api("Skill.ChangeSkill", param, j => {
            // 播放音效
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioSkillEquip);
            // 播特效
            Transform target = from.gameObject.GetComponent<Transform>();
            ObjectPoolManager.Spawn(preEffSkill[2], target, 2f);
            UpdateUI();
        });
    }

    /// <summary>
    /// Clears the slot the icon currently sits on by sending {"remove": 1} under that slot's index.
    /// </summary>
    private void OnRemoveSkillIcon(FollowObjRes res) {
        if(res.tag != 2) return;
        //拖动引导
        WeakTip.NextStep("XXOOa");

        // 请求技能
        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        JsonData val = new JsonData();
        val.SetJsonType(JsonType.Object);
        val["remove"] = 1;
        param[res.curTarget.index.ToString()] = val;
        SocketController.api("Skill.ChangeSkill", param, j => {
            UpdateUI();
        });
    }

    //重置技能点数
    public void OnClickResetSkillPoint() {
        TipDialogVo vo = new TipDialogVo();
        vo.title = Language.Get(12040);
        // Reset cost is the first value (index 0) of SKILL_RESET. The spar check below happens when
        // the dialog is confirmed, not when it opens.
        int cost = DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_RESET, 0);
        vo.content = Language.Get(12041, new string[] { cost.ToString() });
        vo.isAnswer = true;
        vo.onEnter = () => {
            // Spar is read at confirm time; when it is below cost only tip 12042 is shown. The
            // request carries an empty JsonData.
            if(DataPort.user.GetUser().spar >= cost) {
                JsonData param = new JsonData();
                SocketController.api("Skill.ResetSkillNum", param, d => {
                    UpdateUI();
                });
            } else {
                DataPort.tip.ViewSys(Language.Get(12042));
            }
        };
        DataPort.tip.ViewDialog(vo);
    }

    //购买技能点数，没有技能点数时有效
    public void OnClickAddSkillStudyPoint() {
        // The required VIP level is the second value (index 1) of SKILL_RESET, the key whose first
        // value is the reset cost above.
        int vipLv = DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_RESET, 1);
        if(DataPort.vip.VipLv() < vipLv) {
            TipDialogVo vo = new TipDialogVo();
            vo.title = Language.Get(12043);
            vo.enterBtnName = Language.Get(12044);
            vo.content = Language.Get(12045, new string[] { vipLv.ToString() });
            vo.isAnswer = true;
            vo.onEnter = () => {
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIP", ViewState.Show, null, true, true, false, o => { }, false);
            };
            DataPort.tip.ViewDialog(vo);
            return;
        }

        if(DataPort.user.GetUser().skillCount <= 0) {
            int buyTime = DataPort.user.GetUser().buySkillTime;
            // The price rises with purchases and is capped at the last entry. For example, with 4
            // entries, buyTime 0 costs entry 0, buyTime 2 costs entry 2, and buyTime 3 or 5 costs
            // entry 3.
            int cost = buyTime + 1 >= GameConfig.SKILL_BUY_COST.Length ? 
                GameConfig.SKILL_BUY_COST[GameConfig.SKILL_BUY_COST.Length - 1]
                : GameConfig.SKILL_BUY_COST[buyTime];

            TipDialogVo vo = new TipDialogVo();
            vo.isAnswer = true;
            vo.title = Language.Get(12043);
            vo.enterBtnName = Language.Get(12046);
            vo.content = Language.Get(12047, new string[] { cost.ToString() });
            vo.onEnter = () => {
                JsonData param = new JsonData();
                SocketController.api("Skill.BuyNum", param, d => {
                });
            };
            DataPort.tip.ViewDialog(vo);
            return;
        }
    }

    /// <summary>
    /// Destroys the tip and every cached cell, then clears the static instance.
    /// </summary>
    void OnDestroy() {
        //销毁技能提示框
        if(tipSkillInfoInstnce != null) {
            GameObject.Destroy(tipSkillInfoInstnce.gameObject);
        }

        if(heroSkillCellMainRoles != null)
            foreach(HeroSkillCell_MainRole mCell in heroSkillCellMainRoles) {
                if(mCell != null)
                    GameObject.Destroy(mCell.gameObject);
            }
        Instance = null;
    }

    protected void OnBeforeHide() {

    }

    /// <summary>
    /// Shows or reuses the floating tip for a skill at a screen position, and wires its upgrade and
    /// study buttons to this controller.
    /// </summary>
    public void OnShowSkillInfo(User_skill obj, Vector3 v) {
        //如果是教学副本拖动技能引导，不显示技能提示框
        if(TeachStepManage.DragSkill_ID == DataPort.user.data.teachID) {
            return;
        }

        Teach.StepNext();

        TipSkillInfoVo vo = new TipSkillInfoVo();
        vo.uSkill = obj;
        vo.position = v;
        vo.uPet = Data;
        vo.OnClickUpgrade = OnClickSkillUpgrade;
        vo.OnClickStudy = OnClickSkillStudy;
        if(tipSkillInfoInstnce == null) {
            var tips = GameObject.Instantiate(tipSkillInfo);
            tipSkillInfoInstnce = tips.GetComponent<TipSkillInfo>();
            // The tip is parented to the front canvas, not to this panel, so it can draw above it;
            // that is why it is destroyed explicitly.
            tipSkillInfoInstnce.transform.SetParent(UIController.instance.canvasFront.transform, false);
        }
        tipSkillInfoInstnce.Show(vo);
    }

    //技能学习
    void OnClickSkillStudy(TipSkillInfoVo obj) {
        // The position is captured before the request so the effect plays where the tip was
        // opened.
        Vector3 effPos = obj.position;
        int[] condition = DataPort.pet.IsPetCanStudyCurSkill(obj.uPet, obj.uSkill);
        // Codes 0 to 4 each show a message and stop; any other value lets the request go ahead.
        switch(condition[0]) {
            case 0:
                DataPort.tip.ViewSys(Language.Get(248));
                return;
            case 1:
                DataPort.tip.ViewSys(Language.Get(246));
                return;
            case 2:
                DataPort.tip.ViewSys(Language.Get(247));
                return;
            case 3:
                DataPort.tip.ViewSys(Language.Get(10033));
                return;
            case 4:
                DataPort.tip.ViewSys(Language.Get(12013));
                return;
        }

        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        param["sort"] = obj.uSkill.BSkill.sort;

        SocketController.api("Skill.UnlockRoleSkill", param, j => {
            // After the reply, SkillInfoNo plays effect 1 and rebuilds. SkillInfoYes rebuilds,
            // then either hides the tip (teachID 6) or re-finds the skill by sort in the refreshed
            // Data and redraws the tip with effect 1.
            switch(VersionInit.Instance.versionVo.skillType) {
                case VersionEnum.SkillType.SkillInfoNo:
                    GameObject preEff = ObjectPoolManager.Spawn(preEffSkill[1]);
                    Transform tf = preEff.transform;
                    tf.parent = this.transform;
                    tf.position = effPos;
                    preEff.AddComponent<ObjectDestroyInPool>().delayTime = 3;
                    UpdateUI();
                    break;
                case VersionEnum.SkillType.SkillInfoYes:
                    UpdateUI();
                    if(tipSkillInfoInstnce != null) {
                        if(DataPort.user.data.teachID == 6) {
                            tipSkillInfoInstnce.Hide();
                        } else {
                            TipSkillInfoVo vo = tipSkillInfoInstnce.Data;
                            // The lookup uses sort, so the tip shows the freshly loaded skill
                            // object rather than the one held before the request.
                            vo.uSkill = Data.Skills.Find(d => d.BSkill.sort == vo.uSkill.BSkill.sort);
                            tipSkillInfoInstnce.UpdateUIContent(vo);
                            tipSkillInfoInstnce.SetFx(1);
                        }
                    }
                    break;
            }


            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioUpgradeAndStudy);
            //学习引导（钻石）
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");

            Teach.StepNext();
            WeakTip.NextStep("TskillEnd");
        });
    }

    //技能升级
    void OnClickSkillUpgrade(TipSkillInfoVo vo) {
        Vector3 effPos = vo.position;
        int[] condition = DataPort.pet.IsRoleUpgradeSkillMatEnough(vo.uPet, vo.uSkill);
        // Codes 0 to 3 each show a message and stop; other values send the request.
        switch(condition[0]) {
            case 0:
                DataPort.tip.ViewSys(Language.Get(31043));
                return;
            case 1:
                DataPort.tip.ViewSys(Language.Get(23025));
                return;
            case 2:
                DataPort.tip.ViewSys(Language.Get(10033));
                return;
            case 3:
                DataPort.tip.ViewSys(Language.Get(192));
                return;
        }
        //升级技能引导
        WeakTip.NextStep("XXOOa");
        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);
        param["pid"] = Data.BasePet.id;
        param["skillid"] = vo.uSkill.BSkill.id;

        SocketController.api("Skill.UpdateSkillLv", param, j => {
            switch(VersionInit.Instance.versionVo.skillType) {
                case VersionEnum.SkillType.SkillInfoNo:
                    GameObject preEff = ObjectPoolManager.Spawn(preEffSkill[0]);
                    Transform tf = preEff.transform;
                    tf.parent = this.transform;
                    tf.position = effPos;
                    // Places the effect on this panel's layer so the panel's camera renders it.
                    Func.SetGameObjectLayer(preEff, this.gameObject.layer);
                    preEff.AddComponent<ObjectDestroyInPool>().delayTime = 3;
                    UpdateUI();
                    break;
                case VersionEnum.SkillType.SkillInfoYes:
                    UpdateUI();
                    // SkillInfoYes redraws the open tip and plays its effect with argument 0;
                    // study uses 1.
                    if(tipSkillInfoInstnce != null) {
                        TipSkillInfoVo newVo = tipSkillInfoInstnce.Data;
                        newVo.uSkill = Data.Skills.Find(d => d.BSkill.sort == vo.uSkill.BSkill.sort);
                        tipSkillInfoInstnce.UpdateUIContent(vo);
                        tipSkillInfoInstnce.SetFx(0);
                    }
                    break;
            }
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioUpgradeAndStudy);

            //伙伴技能升级
            Teach.StepNext();
        });
    }

    /// <summary>
    /// Hides the tip but keeps the instance for reuse by OnShowSkillInfo.
    /// </summary>
    public void OnHideSkillInfo() {
        if(tipSkillInfoInstnce != null) {
            tipSkillInfoInstnce.Hide();
        }
    }
}
