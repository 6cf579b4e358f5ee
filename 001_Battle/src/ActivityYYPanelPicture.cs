/*
 * Shows a puzzle activity in which each piece has a claimable reward, and a pet can be summoned
 * once no piece is left in state 0 or 1. Awake finds the plan of type 17 and parses its text
 * property into one ActivityYYPanelPictureData per line. It then hooks one listener per piece
 * button and requests the player's progress. updataUI draws each piece from the user plan's state
 * strings and decides whether the summon button shows. Piece claims and the summon share one
 * throttle timestamp and redraw the view after the server replies.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityYYPanelPicture : MonoBehaviour
{
    [SerializeField]
    Text txt_title;
    [SerializeField]
    Sprite spriteNo;
    [SerializeField]
    Sprite spriteComplete;
    [SerializeField]
    Button btnCall;
    [SerializeField]
    Button[] btns;
    [SerializeField]
    Image[] imgTips;
    [SerializeField]
    Text[] txtInfos;

    /// <summary>
    /// Server time of the last request sent from this panel, shared by piece claims and the summon.
    /// </summary>
    private int currTime = 0;


    private Base_plan basePlan;
    private User_plan userPlan;
    List<ActivityYYPanelPictureData> listData;
    Base_pet basePet;
    private void Awake()
    {
        txt_title.text = string.Empty;
        for(int i=0;i< imgTips.Length;i++)
        {
            imgTips[i].sprite = spriteNo;
            txtInfos[i].text = string.Empty;
        }
        // Without a type 17 plan the panel tells the player and removes itself; the return keeps
        // the parsing below from running.
        basePlan = DataPort.activity.listPlan.Find(p => p.type == 17);
        if (basePlan == null)
        {
            DataPort.tip.ViewSys(Language.Get(17015), false);
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }
        listData = new List<ActivityYYPanelPictureData>();
        // Each line describes one piece. Field 1 split on '#' is its text and field 3 its prize
        // string. Field 5 is split on '_' and then ':', so a value a_b:c yields b as the pet id.
        string[] lis = basePlan.property.ToArray('\n');
        foreach (string item in lis)
        {
            ActivityYYPanelPictureData data;
            string[] nn = item.ToArray('#');
            data = new ActivityYYPanelPictureData();
            data.info = nn[1];
            string[] pp = nn[5].ToArray('_');
            string[] pp2 = pp[1].ToArray(':');
            data.pid = int.Parse(pp2[0]);
            data.prize = nn[3];
            listData.Add(data);
        }
        // The index goes through addEventBtn so each listener captures its own copy of i.
        for (int i = 0; i < btns.Length; i++)
        {
            addEventBtn(i);
        }
        SetData();
    }
    public void SetData()
    {
        var jsonData = new JsonData();
        jsonData["pid"] = basePlan.id;
        SocketController.api("Plan.get", jsonData, d =>
        {
            userPlan = DataPort.activity.GetUserPlan(basePlan.id);
            if (userPlan == null)
            {
                // With no stored progress, nine pieces are treated as state 0 and no summon as
                // used.
                userPlan = new User_plan();
                userPlan.gets = "0,0,0,0,0,0,0,0,0".ToArray(',');
                userPlan.sum = 0;
            }

            updataUI();
        });
    }
    private void updataUI()
    {
        // The pet of the first piece is looked up only after base data has loaded, then cached for
        // the title.
        if(basePet==null && DataPort.BaseInit!=null)
        {
            basePet= DataPort.pet.SelectFirstBase(listData[0].pid);
        }
        if (basePet != null)
        {
            var str= Number2String.QUALITY_CH[basePet.quality];
            txt_title.text = Language.Get(17045, str, basePet.name);
        }
        var sts = userPlan.gets;
        var sum = userPlan.sum;
        bool isCall = true;
        // Loops over the state strings, so btns, imgTips, txtInfos and listData need at least as
        // many entries. State 0 uses the plain sprite and white text, 1 the complete sprite and
        // yellow text, and 2 hides the piece.
        for (int i=0;i< sts.Length; i++)
        {
            if (sts[i].Equals("0"))
            {
                isCall = false;
                btns[i].gameObject.SetActive(true);
                imgTips[i].gameObject.SetActive(true);
                imgTips[i].sprite = spriteNo;
                txtInfos[i].color = Color.white;
            }
            else if (sts[i].Equals("1"))
            {
                isCall = false;
                btns[i].gameObject.SetActive(true);
                imgTips[i].gameObject.SetActive(true);
                imgTips[i].sprite = spriteComplete;
                txtInfos[i].color = new Color(1f,0.95f,0.43f,1f); ;
            }
            else if (sts[i].Equals("2"))
            {
                btns[i].gameObject.SetActive(false);
                imgTips[i].gameObject.SetActive(false);
            }
            txtInfos[i].text = listData[i].info;
        }
        // The summon button shows only when sum is 0 and no piece is in state 0 or 1.
        btnCall.gameObject.SetActive(sum == 0 && isCall);
    }
    private void addEventBtn(int i)
    {
        btns[i].onClick.AddListener(() =>
        {
            OnClickItem(i);
        });
    }

    private void Start()
    {
        DataPort.activity.onValueChanged += changData;
    }

    public void onEnterBefof()
    {

    }

    void changData(User_activity p)
    {
    }
    public void OnClickItem(int index)
    {
        // State 1 claims the piece's reward; any other state only previews its prize.
        if (userPlan.gets[index].Equals("1"))
        {
            // Ignores clicks within one server second of the last request from this panel.
            if ((Singleton.Instance.curServerTime - currTime) < 1)
            {
                return;
            }
            currTime = Singleton.Instance.curServerTime;
            var jsonData = new JsonData();
            jsonData["num"] = index + 1;
            jsonData["pid"] = basePlan.id;
            SocketController.api("PlanPuzzle.getAward", jsonData, d =>
            {
                if (d.Keys.Contains("addWards"))
                {
                    DataPort.tip.ViewAwardList(d["addWards"].ToString());
                }
                updataUI();
            });
        }
        else
        {
            TipAwardBox.Show(listData[index].prize, listData[index].info + " " + Language.Get(17035));
        }

    }
    public void OnClickCall()
    {
        // A sum of 1 means the pet was already summoned.
        if(userPlan.sum==1)
        {
            DataPort.tip.ViewSys(Language.Get(17046), false);
            return;
        }
        if ((Singleton.Instance.curServerTime - currTime) < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        CardAnimManager.setListOld();
        var jsonData = new JsonData();
        jsonData["pid"] = basePlan.id;
        SocketController.api("PlanPuzzle.getPetAward", jsonData, d =>
        {
            // The summoned pet is found by the first piece's pet id and played through the card
            // animation; closeCB restores the scene afterwards.
            var pet= DataPort.pet.GetUserPetPID(listData[0].pid);
            CardAnimManager.onShowHeroEff(new List<User_pet>() { pet }, null,true,closeCB);
            updataUI();
        });
    }
    private void closeCB()
    {
        ControllerScene.instance.setShowHideScene(true, false);
    }
    private void OnDestroy()
    {
        // Removes the listeners added in Awake.
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].onClick.RemoveAllListeners();
        }
    }
}
/// <summary>
/// One parsed line of the plan property: piece text, pet id and prize string.
/// </summary>
public class ActivityYYPanelPictureData
{
    public string info;
    public int pid;
    public string prize;
}
