/*
 * Drives the puzzle ("picture") activity: a grid of piece buttons whose look follows each piece's
 * status string, plus a summon button for the finished set. Awake resets the grid, wires one click
 * handler per button and subscribes to puzzle changes, so every server update redraws through
 * updataUI. A piece in status "1" can be claimed on the server, a piece in status "0" shows its
 * award preview, and status "2" hides it. Claims and summons share one throttle that drops repeat
 * clicks within the same server second.
 */
using GM;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;
using System;

public class ActivityPanelPicture : MonoBehaviour
{
    [SerializeField] Text txt_title;
    [SerializeField] Sprite spriteNo;
    [SerializeField] Sprite spriteComplete;
    [SerializeField] Button btnCall;
    [SerializeField] Button[] btns;
    [SerializeField] Image[] imgTips;
    [SerializeField] Text[] txtInfos;
    /// <summary>
    /// Server-time second of the last claim or summon request; shared by OnClickItem and
    /// OnClickCall.
    /// </summary>
    int currTime = 0;

    Base_activity baseActiv;

    Base_pet basePet;

    void Awake()
    {

        txt_title.text = string.Empty;
        for (int i = 0; i < imgTips.Length; i++)
        {
            imgTips[i].sprite = spriteNo;
            txtInfos[i].text = string.Empty;
        }
        baseActiv = DataPort.activity.baseActivList.Find(p => p.id == (int)ActivityType.Picture);
        if (baseActiv == null)
        {
            DataPort.tip.ViewSys(Language.Get(17015));
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }

        for (int i = 0; i < btns.Length; i++)
        {
            // Done through a method so each listener captures its own copy of the index; a lambda
            // here would share the loop variable and every button would report the last index.
            addEventBtn(i);
        }

        // Unsubscribed in OnDestroy so a destroyed panel is not redrawn.
        DataPort.puzzle.onValueChanged += onChangeValue;
        updataUI();
    }

    void onChangeValue(User_puzzle obj)
    {
        updataUI();
    }

    public void toapi()
    {
        JsonData sendData = new JsonData();
        SocketController.api("Puzzle.getData", sendData, _data =>
        {
            updataUI();
        }, showload: true);
    }


    void updataUI()
    {
        // Nothing is drawn until the player's puzzle data has loaded.
        if (DataPort.puzzle.UserPuzzle == null) return;
        // The reward pet is looked up once and cached; later redraws reuse it.
        if (basePet == null && DataPort.BaseInit != null)
        {
            basePet = DataPort.pet.SelectFirstBase(DataPort.BaseInit.puzzle);
        }
        if (basePet != null)
        {
            // quality is used as an index into the quality name table.
            string quality = Number2String.QUALITY_CH[basePet.quality];
            txt_title.text = Language.Get(17045, new string[] { quality, basePet.name });
        }

        //拥有碎片的状态 看得有 0 无  1 已经拥有
        string[] sta = DataPort.puzzle.UserPuzzle.status;

        Base_puzzle basePuz = null;
        // Cleared by any piece in status "0" or "1"; it stays true only when every piece is "2"
        // (or some other value).
        bool all = true;
        for (int i = 0; i < sta.Length; i++)
        {
            if (sta[i].Equals("0"))
            {
                all = false;
                btns[i].gameObject.SetActive(true);
                imgTips[i].gameObject.SetActive(true);
                imgTips[i].sprite = spriteNo;
                txtInfos[i].color = Color.white;
            }
            else if (sta[i].Equals("1"))
            {
                all = false;
                btns[i].gameObject.SetActive(true);
                imgTips[i].gameObject.SetActive(true);
                imgTips[i].sprite = spriteComplete;
                txtInfos[i].color = new Color(1, 0.95f, 0.43f, 1);
            }
            else if (sta[i].Equals("2"))
            {
                btns[i].gameObject.SetActive(false);
                imgTips[i].gameObject.SetActive(false);
            }
            // Each index in the status array also needs a button, tip image, info text and config
            // piece at the same position.
            basePuz = DataPort.puzzle.GetBaseBuyIndex(i);
            txtInfos[i].text = basePuz.info;
        }
        // Summon is offered only when the reward has not been taken (isGet 0) and no piece is
        // still in "0" or "1".
        btnCall.gameObject.SetActive(DataPort.puzzle.UserPuzzle.isGet == 0 && all);
    }


    void addEventBtn(int i)
    {
        btns[i].onClick.AddListener(() => OnClickItem(i));

    }


    // Use this for initialization
    void Start()
    {
        DataPort.activity.onValueChanged += changData;
    }

    public void onEnterBefof()
    {

    }


    void changData(User_activity p)
    {
    }

    //点击图鉴方块
    public void OnClickItem(int index)
    {
        if (DataPort.puzzle.UserPuzzle.status[index].Equals("1"))
        {
            // Server time is in whole seconds, so a second click in the same second is dropped.
            if (Singleton.Instance.curServerTime - currTime < 1)
            {
                return;
            }
            else
            {
                currTime = Singleton.Instance.curServerTime;
            }
            JsonData sendData = new JsonData();
            // The server numbers pieces from 1.
            sendData["num"] = index + 1;
            SocketController.api("Puzzle.update_Puzzle", sendData, d =>
            {
                if (d.Keys.Contains("addWards"))
                {
                    DataPort.tip.ViewAwardList(d["addWards"].ToString());
                }
                UpdateRedMessage();
            }, showload: true);
        }
        else
        {
            Base_puzzle basePuz = DataPort.puzzle.GetBaseBuyIndex(index);
            TipAwardBox.Show(basePuz.award, basePuz.info + " " + Language.Get(17035));
        }
    }

    //点击召唤按钮
    public void OnClickCall()
    {
        if (DataPort.puzzle.UserPuzzle.isGet == 1)
        {
            DataPort.tip.ViewSys(Language.Get(17046));
            return;
        }
        // Uses the same throttle as piece claims, so a claim and a summon in the same second block
        // each other.
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }
        else
        {
            currTime = Singleton.Instance.curServerTime;
        }

        // Called before the request, ahead of the reveal animation shown in the reply.
        CardAnimManager.setListOld();
        JsonData sendData = new JsonData();
        SocketController.api("Puzzle.award_Puzzle", sendData, d =>
        {
            // The pet is looked up after the reply, once the server has granted it.
            User_pet pet = DataPort.pet.GetUserPetPID(DataPort.BaseInit.puzzle);
            CardAnimManager.onShowHeroEff(new List<User_pet>() { pet }, gachaFlag: true, isSaveList: false, callBackClose: closeCB);
            UpdateRedMessage();
        }, showload: true);
    }


    void UpdateRedMessage()
    {
        // 红点处理
        DataPort.redMessage.UpdateMessageByName("activity/new/puzzle");
        DataPort.redMessage.UpdateMessageByName("activity/new");
        DataPort.redMessage.UpdateMessageByName("activity/new");
    }

    void closeCB()
    {
        // Runs when the reveal animation closes and shows the scene again.
        ControllerScene.instance.setShowHideScene(true);
    }

    void OnDestroy()
    {
        DataPort.puzzle.onValueChanged -= onChangeValue;
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].onClick.RemoveAllListeners();
        }
    }
}
