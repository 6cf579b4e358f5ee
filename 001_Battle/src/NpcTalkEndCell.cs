/*
 * Shows the closing panel of an NPC conversation, with the name, the text, an award list and one
 * action button whose meaning is held in btnType. It is fed either a mission (NpcMissionVO) or a
 * plain NPC record (Base_npc). A mission fills the award TableView and sets the button to accept
 * or claim. A plain NPC hides the awards and turns the button into a jump to that NPC's view.
 * onClickBtn dispatches on btnType. Accepting and claiming send socket requests gated by currTime,
 * and their replies close NpcTalkV2, step the tutorial and chain into open-function tips, weak-tip
 * guidance or the next main mission.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using TMPro;

public class NpcTalkEndCell : MonoBehaviour {

    [SerializeField]
    private LanguageLabel txt_Name;
    [SerializeField]
    private LanguageLabel txt_info;
    [SerializeField]
    private TextMeshProUGUI txt_btnGo;
    [SerializeField]
    private TableView view;
    [SerializeField]
    private GameObject awardCont;
    [SerializeField]
    private Button btn_Go;

    [SerializeField]
    private GameObject cellPrentRes;

    Base_npc npcVo;

    /// <summary>
    /// Button mode: 0 accepts the mission (OnClickGo), 1 claims its award (OnClickGet), 2 opens
    /// npcVo.viewName, 3 closes the view; the setter also relabels the button.
    /// </summary>
    int _btnType = 0;
    private int btnType
    {
        set
        {
            _btnType = value;
            if (_btnType == 0)
            {
                txt_btnGo.text = Language.Get(11013);
            }
            else if (_btnType == 1)
            {
                txt_btnGo.text = Language.Get(11014);
            }
            else if (_btnType == 2)
            {
                if(npcVo!=null)
                {
                    txt_btnGo.text = npcVo.talkBtnName;
                }
                else
                {
                    // Mode 2 needs npcVo for its label, so without it the setter calls itself with
                    // 3 and the button shows the close label and closes on click.
                    btnType = 3;
                    return;
                }
            }
            else if (_btnType == 3)
            {
                txt_btnGo.text = Language.Get(1);
            }
        }
        get { return _btnType; }
    }

    /// <summary>
    /// Award entries built from Vo.award in updataUI; each one feeds one CommonCell, so it must be
    /// filled before the TableView delegates run.
    /// </summary>
    string[] listAward;

    private List<CommonCell> commList;

    private NpcMissionVO Vo;

    void Start()
    {
    }

    /// <summary>
    /// updataUI must run before updataItemView and ReloadData because the cell-count delegate reads
    /// listAward; resetting currTime lets the first click on new data pass the three-unit check.
    /// </summary>
    public void setData(NpcMissionVO _vo)
    {
        currTime = 0;
        Vo = _vo;
        updataUI();
        updataItemView();
        view.ReloadData();
    }
    /// <summary>
    /// Weak-tip id chosen by OnClickGet and kept here so the reply handler cb can use it after the
    /// round trip.
    /// </summary>
    int missionCompWeakID = -1;
    public  void setData(Base_npc _vo)
    {
        currTime = 0;
        npcVo = _vo;
        if (npcVo == null)
        {
            return;
        }
        btnType = 2;
        txt_Name.text = npcVo.name;
        txt_info.text = npcVo.talkInfo;;

        awardCont.gameObject.SetActive(false);
        // A viewName of "none" leaves the button with nowhere to go, so it is hidden.
        if(npcVo.viewName.Equals("none"))
        {
            btn_Go.gameObject.SetActive(false);
        }
        else
        {
            btn_Go.gameObject.SetActive(true);
        }

    }

    private void updataUI()
    {
        if (Vo == null)
        {
            return;
        }
        txt_info.text = Vo.info;
        listAward = Func.GetAwardSubEquipList(Vo.award).ToArray();
        txt_Name.text = Vo.baseNpc.name;
        // Status 1 with the mission received means it is ready to hand in: show awards and use
        // claim mode, naming the end NPC when npcEnd is set.
        if(Vo.userMission.status ==1 && Vo.userMission.isReceive)
        {
            awardCont.gameObject.SetActive(true);
            btnType = 1;
            if (Vo.userMission.BaseMission.npcEnd != 0)
            {
                txt_Name.text = Vo.baseNpcEnd.name;
            }
        }
        else if(Vo.talks.Length >=1)
        {
            awardCont.gameObject.SetActive(false);
            btn_Go.gameObject.SetActive(false);
        }

        // talkEndCallBack runs after the branches above and sets btnType, the button's visibility
        // and awardCont again, so its values are the ones that remain.
        talkEndCallBack();
        Teach.StepNext(1);
    }

    private void talkEndCallBack()
    {
        if (Vo.userMission.status == 1 && Vo.userMission.isReceive)
        {
            btnType = 1;
            // In claim mode the button only appears when the mission has a non-empty award string.
            btn_Go.gameObject.SetActive((Vo.award!=string.Empty));
        }
        else
        {
            btnType = 0;
            btn_Go.gameObject.SetActive(true);
        }
        awardCont.gameObject.SetActive(true);
    }


    void updataItemView()
    {
        if (commList == null)
        {
            commList = new List<CommonCell>();
        }

        // One cell per award entry, each 105 units in size; new cells are instantiated from
        // cellPrentRes and recorded in commList for OnDestroy, while recycled cells only receive
        // new CommonCellData.
        view.delegateNumberOfCells = t => { return listAward.Length; };
        view.delegateSizeOfIndex = (t, i) => { return 105; };
        view.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform rect = t.DequeueReusabelCell(i);
            GameObject obj;
            if (rect == null)
            {
                obj = GameObject.Instantiate(cellPrentRes);

                CommonCell cell = CommonCell.Create(obj.transform, listAward[i]);
                cell.onPointerClick = clickCell;

                commList.Add(cell);

                rect = obj.GetComponent<RectTransform>();
            }
            else
            {
                obj = rect.gameObject;
                obj.GetComponentInChildren<CommonCell>().Data = new CommonCellData(listAward[i]);
            }
            return rect;
        };
    }
    void clickCell(CommonCell cell)
    {
    }

    public void onClickBtn()
    {
        if(btnType == 0)
        {
            OnClickGo();
        }
        else if(btnType ==1)
        {
            OnClickGet();
        }
        else if(btnType ==2)
        {
            MainController.CloseUIToView("NpcTalkV2");
            if(npcVo!=null)
            {
                if (npcVo.viewName == "Farm")
                {
                    MainController.enterFarm();
                }
                else
                {
                    MainController.OpenUI(npcVo.viewName);
                }
            }
        }
        else if(btnType ==3)
        {
            OnClickClose();
        }
    }

    int currTime = 0;
    void OnClickGo()
    {
        // Throttle: with currTime 98 and server time 100 the gap is 2, so a system tip is shown
        // and no request is sent; at 101 the request goes through.
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            DataPort.tip.ViewSys(Language.Get(10));
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        JsonData jd = new JsonData();
        jd["mid"] = Vo.userMission.mid;

        int weakid = missionWeakTipID(2);
        // Weak-tip type 2 is used for accepting; -1 falls back to the user's current weakID.
        jd["weakID"] = (weakid == -1 ? DataPort.user.data.weakID : weakid);

        SocketController.api("Mission.ReceiveMission", jd, (JsonData da) =>
        {
            MainController.CloseUI("NpcTalkV2");
            // At the scene-change tutorial step, the reply advances teachID, hides the UI camera,
            // changes scene, drops the tutorial and blocks input, and skips all tip handling
            // below.
            if(DataPort.user.data.teachID == TeachStepManage.ID_ChangScene)
            {
                DataPort.user.data.teachID += 1;
                UIController.instance.SetUICameraActive(false);
                DORVILIO.Walk.LocalRoleCreater.singleton.sceneChange();

                Teach.DestroyTeach();
                DataPort.tip.ViewBlock();
                return;
            }


            bool hasTip = false;
            // A status other than 1 after accepting routes through the type 2 open-function tip.
            // Its continuation runs weak-tip guidance when a weak id was found; otherwise it walks
            // to the copy NPC for "Copy" missions (openMissionTip runs on arrival) or jumps to the
            // mission.
            if(Vo.userMission.status != 1)
            {
                hasTip = haseOpenFuncTip(Vo.userMission, 2, () =>
                {
                    if (weakid != -1)
                    {
                        WeakTip.setVO();
                        if (Vo.userMission.BaseMission.jump == "Copy")
                        {
                            MissionListController.JumpTo_MainMission(Vo.userMission);
                        }
                        WeakTip.onClickBtnNext(null, "Main");

                        if (weakid == (int)BtnFuncCellType.mis坐骑引导)
                        {
                            TipRideEgg.Show();
                        }
                        else if (weakid == (int)BtnFuncCellType.mis神器)
                        {
                            TipSuperEquip.Show(BtnFuncCellType.mis神器);
                        }
                    }
                    else
                    {
                        if (Vo.userMission.BaseMission.jump == "Copy")
                        {
                            ControllerScene.instance.setShowHideScene(true, false);
                            DORVILIO.Walk.LocalRoleCreater.singleton.gotoNpc(DORVILIO.Walk.LocalRoleCreater.npcCopy, Vo, openMissionTip);
                        }
                        else
                        {
                            MissionListController.JumpTo_MainMission(Vo.userMission);
                        }
                    }
                }) ;
            }
            else
            {
                hasTip = haseOpenFuncTip(Vo.userMission, 3, () =>
                {
                    MissionListController.ToMainMission(null);
                });
            }

            // haseOpenFuncTip already steps the tutorial when it shows a type 2 tip, so it is only
            // stepped here when no tip appeared.
            if(!hasTip)
            {
                Teach.StepNext(-1);
            }
        }
        , true);
    }

    /// <summary>
    /// Returns the weak-tip id for this mission and type when its category passes weakTipMission or
    /// is outside the listed category ids; otherwise returns -1.
    /// </summary>
    int missionWeakTipID(int type)
    {
        int missionweakTipID = -1;
        if (MissionListController.weakTipMission(Vo.userMission.BaseMission.c_id))
        {
            missionweakTipID = WeakTipManage.getWeakIDbuyMid(Vo.userMission.mid, type);
        }
        else if (Vo.userMission.BaseMission.c_id != 22
                && Vo.userMission.BaseMission.c_id != 5
                && Vo.userMission.BaseMission.c_id != 23
                && Vo.userMission.BaseMission.c_id != 24
                 && Vo.userMission.BaseMission.c_id != 25)
        {
            missionweakTipID = WeakTipManage.getWeakIDbuyMid(Vo.userMission.mid, type);
        }
        return missionweakTipID;
    }

    /// <summary>
    /// Runs CB now and returns false, or defers CB and returns true. It is deferred when an
    /// open-function tip with tip == 1 exists for this mission and type and the user has the mid;
    /// then CB is stored on Tip_TeamLvUp and the tip is shown. Otherwise it is deferred if
    /// CheckOldLvUp takes CB.
    /// </summary>
    private bool haseOpenFuncTip(User_mission um, int type, System.Action CB)
    {
        List<Base_openFunc> baseOpenFunc = OpenFunc.baseList.FindAll(p => p.mid == um.mid && p.openType == type && p.tip == 1);

        // Only the first match's mid is checked against the user, but every match is passed to the
        // tip view.
        if(baseOpenFunc != null && baseOpenFunc.Count >0 && DataPort.user.HasMid(type, baseOpenFunc[0].mid))
        {
            if(type != 3)
            {
                Teach.StepNext(-1);
            }
            Teach.ShowHideFinger(false);
            Tip_TeamLvUp.lvUpCallBack = CB;
            TipOpenFunc.isShowPower = false;
            DataPort.tip.ViewOpenFunc(baseOpenFunc);
            return true;
        }
        if (Tip_TeamLvUp.CheckOldLvUp(CB))
        {
            return true;
        }
        if (CB != null)
        {
            CB.Invoke();
        }
        return false;
    }

    void openMissionTip(object obj)
    {
        MissionListController.JumpTo_MainMission( (obj as NpcMissionVO).userMission);
    }

    void OnClickGet()
    {
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            DataPort.tip.ViewSys(Language.Get(10));
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        

        // Claiming is refused unless the mission status is 1.
        if (Vo.userMission.status != 1)
        {
            DataPort.tip.ViewSys(Language.Get(11010));
            return;
        }
        JsonData jd = new JsonData();
        jd["mid"] = Vo.userMission.mid;

        missionCompWeakID = missionWeakTipID(3);
        jd["weakID"] = (missionCompWeakID == -1 ? DataPort.user.data.weakID : missionCompWeakID);

        SocketController.api("Mission.GetMissionAward", jd, cb, true);
    }

    /// <summary>
    /// Only the NPC-view modes close from here; in mission modes the click is ignored.
    /// </summary>
    public void OnClickClose()
    {
        if (btnType != 2 && btnType != 3)
        {
            return;
        }
        MainController.CloseUI("NpcTalkV2", false);
    }

    /// <summary>
    /// Reply to GetMissionAward. "delectMissions" closes the view and chains the type 3 tip into
    /// either weak-tip guidance, using the stored id, or OnClickGoOn. "addWards" shows the award
    /// list. The two keys are handled independently.
    /// </summary>
    void cb(JsonData obj)
    {
        if (obj.Keys.Contains("delectMissions"))
        {
            MainController.CloseUI("NpcTalkV2");
            Teach.StepNext(-1);
            haseOpenFuncTip(Vo.userMission, 3, () =>
            {
                if (missionCompWeakID != -1)
                {
                    DataPort.user.data.weakID = missionCompWeakID;
                    WeakTip.setVO();
                    WeakTip.onClickBtnNext(null, "Main");

                    if(missionCompWeakID == (int)BtnFuncCellType.mis神器2 || missionCompWeakID == (int)BtnFuncCellType.mis神器3 || missionCompWeakID == (int)BtnFuncCellType.mis神器4)
                    {
                        TipSuperEquip.Show((BtnFuncCellType)missionCompWeakID);
                    }
                }
                else
                {
                    OnClickGoOn();
                }
            }
            );
        }
        if (obj.Keys.Contains("addWards"))
        {
            print("获得奖励:" + obj["addWards"].ToString());
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }


    /// <summary>
    /// Continues with the first type 1 mission when one exists and its level is at most the user's
    /// level; e.g. level 12 against user level 10 gives no continuation. If no level-up tip takes
    /// over, tomissionGoOn runs directly in both cases.
    /// </summary>
    public void OnClickGoOn()
    {
        bool goMission = true;
        User_mission userMission = null;
        List<User_mission> list = DataPort.mission.GetAllMissionBuyType(1);
        if(list.Count>0)
        {
            userMission = list[0];
        }
        if(userMission == null)
        {
            goMission = false;
        }
        else if(userMission.BaseMission.lv > DataPort.user.data.lv)
        {
            goMission = false;
        }

        if(goMission)
        {
            if (Tip_TeamLvUp.CheckOldLvUp(tomissionGoOn))
            {
                return;
            }
        }
        else
        {
            if (Tip_TeamLvUp.CheckOldLvUp(null))
            {
                return;
            }

        }

        tomissionGoOn();
        
    }
    private void tomissionGoOn()
    {
        Teach.StepNext(0);
        MissionListController.ToMainMission(null);
    }
    /// <summary>
    /// Clears every award cell created by the TableView delegate before dropping the list.
    /// </summary>
    private void OnDestroy()
    {
        if (commList != null)
        {
            for (int i = 0; i < commList.Count; i++)
            {
                commList[i].Clear();
            }
            commList.Clear();
        }
        commList = null;

    }
}
