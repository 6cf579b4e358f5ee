/*
 * Displays one member row on one of three pages: manage, activity or apply. setData stores the
 * row, the viewer's own member record and a count, then rebuilds the cell. updataUI fills the
 * texts, setUIstatus lays the cell out for the page, and on the manage page setJobBtnStatus
 * chooses the visible buttons and stores their action codes in clickTypeLeft and clickTypeRight.
 * The click handlers dispatch on those codes to Guild.manageGuild or Guild.exitGuild; the yes/no
 * buttons on the apply page send Guild.Audit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using LitJson;

public class Guild_MemberCell : MonoBehaviour
{
    [SerializeField]
    Image bg_normal;
    [SerializeField]
    Image bg_main;

    [SerializeField]
    RectTransform txtCont;
    /// <summary>
    /// Text container offsets: the right offset is used when the duty label icon is shown, and the
    /// left offset on the apply page, which has no label.
    /// </summary>
    Vector2 posTxtLeft = new Vector2(-24, 0);
    Vector2 posTxtRight = new Vector2(37.6f, 0);

    [SerializeField]
    Button btnLeft;
    [SerializeField]
    Button btnRight;
    [SerializeField]
    Button btnNo;
    [SerializeField]
    Button btnYes;

    [SerializeField]
    TextMeshProUGUI txtLeft;
    [SerializeField]
    TextMeshProUGUI txtRight;
    [SerializeField]
    TextMeshProUGUI txtNo;
    [SerializeField]
    TextMeshProUGUI txtYes;
    [SerializeField]
    GameObject btnsCont;

    [SerializeField]
    Text txt_name;
    [SerializeField]
    Text txt_info;
    [SerializeField]
    Text txt_offer;
    [SerializeField]
    Image imgLabel;
    [SerializeField]
    Sprite[] spriteLabel;

    Guild_ManageVo vo = null;
    int pageType;           //0 :管理成员 1：成员贡献 2：申请列表  
    User_guild_member dataMy;
    /// <summary>
    /// Action codes written by setJobBtnStatus and read by OnClickLeft and OnClickRight; 0 means no
    /// action is assigned.
    /// </summary>
    int clickTypeLeft = 0;
    int clickTypeRight = 0;
    /// <summary>
    /// Compared against the level's elders limit before left action 2 is sent.
    /// </summary>
    int numZhangLao = 0;


    protected virtual void Start()
    {

    }

    public void OnBeforeEnter()
    {
       
    }


    /// <summary>
    /// Must run before any click, because every handler reads vo and dataMy.
    /// </summary>
    public void setData(Guild_ManageVo _vo, int _pageType, User_guild_member _dataMy, int _numZhangLao)
    {
        numZhangLao = _numZhangLao;
        dataMy = _dataMy;
        vo = _vo;
        pageType = _pageType;

        updataUI();
    }

    void updataUI()
    {
        // With no row data the cell keeps whatever it showed before.
        if (vo == null)
        {
            return;
        }

        // The player's own row gets the highlighted background.
        if (vo.uid == DataPort.user.data.uid)
        {
            bg_normal.gameObject.SetActive(false);
            bg_main.gameObject.SetActive(true);
        }
        else
        {
            bg_normal.gameObject.SetActive(true);
            bg_main.gameObject.SetActive(false);
        }


        txt_name.text = vo.name + "  " +Language.Get("Guild_082") + vo.lv;

        if (pageType == Guild_Member.Type_Manage)
        {
            // A LoginDay value below 1 shows the Guild_122 text; 1 or more shows Guild_081 with
            // the day count.
            int time = vo.userMember.LoginDay();

            string timeStr = Language.Get("Guild_122");
            if (time >= 1)
                timeStr = Language.Get("Guild_081", new string[] { time.ToString() });
            txt_info.text = Language.Get("Guild_084") + vo.userMember.devote + timeStr;

            //设置图标
            imgLabel.sprite = spriteLabel[vo.userMember.duty];
            imgLabel.SetNativeSize();
        }
        else if (pageType == Guild_Member.Type_Activ)
        {
            txt_offer.text = Language.Get("Guild_085") + vo.userMember.todayDevote;
            // active entries 0 to 4 are paired in order with the Sign, Science, Guess, Worship and
            // Boss totals.
            string str = Language.Get("Guild_086") + vo.userMember.active[0] + "/" + DataPort.guild.GetActiveByType("Sign").num;
            str += " " + Language.Get("Guild_089") + vo.userMember.active[1] + "/" + DataPort.guild.GetActiveByType("Science").num;
            str += " " + Language.Get("Guild_087") + vo.userMember.active[2] + "/" + DataPort.guild.GetActiveByType("Guess").num;
            str += " " + Language.Get("Guild_090")+ vo.userMember.active[3] + "/" + DataPort.guild.GetActiveByType("Worship").num;
            str += " " + Language.Get("Guild_088") + vo.userMember.active[4] + "/" + DataPort.guild.GetActiveByType("Boss").num;
            txt_info.text = str;

            //设置图标
            imgLabel.sprite = spriteLabel[vo.userMember.duty];
            imgLabel.SetNativeSize();
        }
        else if (pageType == Guild_Member.Type_Apply)
            txt_info.text = Language.Get("Guild_012") + vo.fight;
        // Layout runs after the texts are filled, whichever page is shown.
        setUIstatus();
    }

    void setUIstatus()
    {
        if(pageType == Guild_Member.Type_Manage)
        {
            // The manage and activity pages share the right text offset.
            txtCont.anchoredPosition = new Vector2(posTxtRight.x, posTxtRight.y);
            btnNo.gameObject.SetActive(false);
            btnYes.gameObject.SetActive(false);
            btnsCont.gameObject.SetActive(true);
            txt_offer.gameObject.SetActive(false);
            imgLabel.gameObject.SetActive(true);

            setJobBtnStatus();
        }
        else if(pageType == Guild_Member.Type_Activ)
        {
            txtCont.anchoredPosition = new Vector2(posTxtRight.x, posTxtRight.y);
            btnsCont.gameObject.SetActive(false);
            txt_offer.gameObject.SetActive(true);
            imgLabel.gameObject.SetActive(true);
        }
        else if(pageType == Guild_Member.Type_Apply)
        {
            // On the apply page only yes/no are shown, and the job buttons and label are hidden.
            txtCont.anchoredPosition = new Vector2(posTxtLeft.x, posTxtLeft.y);
            btnNo.gameObject.SetActive(true);
            btnYes.gameObject.SetActive(true);
            btnLeft.gameObject.SetActive(false);
            btnRight.gameObject.SetActive(false);
            btnsCont.gameObject.SetActive(true);
            txt_offer.gameObject.SetActive(false);
            imgLabel.gameObject.SetActive(false);
        }
    }

    void setJobBtnStatus()
    {
        // A viewer with duty 0 gets only the exit action (right code 1), and only on their own
        // row.
        if(dataMy.duty == 0)
        {
            if(vo.userMember.uid == DataPort.user.data.uid && vo.userMember.duty == 0)
            {
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(true);
                txtRight.text = Language.Get("Guild_093");
                clickTypeRight = 1;
            }
            else
            {
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(false);
            }
        }

        // A viewer with duty 1 can use right code 3 on duty 0 members and exit on their own row.
        // Other duty 1 rows and the chairman's row get no buttons.
        if(dataMy.duty == 1)
        {
            if(vo.userMember.duty == 0)             
            {
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(true);
                txtRight.text = Language.Get("Guild_094");
                clickTypeRight = 3;
            }
            else if(vo.userMember.duty == 1)
            {
                if (vo.userMember.uid == dataMy.uid)
                {
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(true);
                    txtRight.text = Language.Get("Guild_093");
                    clickTypeRight = 1;
                }
                else
                {
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(false);
                }
                
            }
            else if(vo.userMember.duty == (int)GDUTY.CHAIRMAN)
            {
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(false);
            }
        }

        else if (dataMy.duty == (int)GDUTY.CHAIRMAN)
        {
            // For a chairman viewer, a duty 0 target gets left 2 and right 3, and a duty 1 target
            // gets left 1 and right 2.
            if (vo.userMember.duty == 0)
            {
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
                txtLeft.text = Language.Get("Guild_095");
                txtRight.text = Language.Get("Guild_094");
                clickTypeLeft = 2;
                clickTypeRight = 3;
            }
            else if (vo.userMember.duty == 1)
            {
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
                txtLeft.text = Language.Get("Guild_096");
                txtRight.text = Language.Get("Guild_097");
                clickTypeLeft = 1;
                clickTypeRight = 2;
            }
            else if(vo.userMember.duty == (int)GDUTY.CHAIRMAN)
            {
                btnLeft.gameObject.SetActive(false);

                // The chairman's own row offers exit only when the guild has exactly one member
                // left.
                if(DataPort.guild.GetDataAllUserMember().Count == 1)
                {
                    btnRight.gameObject.SetActive(true);
                    txtRight.text = Language.Get("Guild_093");
                    clickTypeRight = 1;
                }
                else
                    btnRight.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickLeft()
    {
        // Left code 1 is refused when the target's LoginDay exceeds 1. Otherwise it asks for
        // confirmation and then sends type 0.
        if(clickTypeLeft == 1)
        {
            //长老
          
            if(vo.userMember.LoginDay() > 1)
            {
                DataPort.tip.ViewSys(Language.Get("Guild_083"));
                return;
            }

            DataPort.tip.ViewAnswer(Language.Get("Guild_076"), delegate { manageGuild(0); });
        }
        else if(clickTypeLeft == 2)
        {
            //任命为长老
            Base_guild _base_guild = DB.DBManager.I.DBH.SelectFirstDB<Base_guild>("base_guild", "lv=" + DataPort.guild.userGuild.lv, string.Empty);

            // If the level row is missing the limit is not checked. For example, elders 2 with a
            // count of 2 shows Guild_079 and sends nothing.
            if(_base_guild != null && numZhangLao >= _base_guild.elders)
            {
                DataPort.tip.ViewSys(Language.Get("Guild_079"));
                return;
            }

            manageGuild(2);
        }
    }

    public void OnClickRight()
    {
        if(clickTypeRight == 1)
        {
            //退出工会
            if(dataMy.duty == (int)GDUTY.CHAIRMAN && DataPort.guild.GetDataAllUserMember().Count == 1)
            {
                // A chairman who is the sole member gets the Guild_092 confirmation; every other
                // exit uses Guild_077.
                DataPort.tip.ViewAnswer(Language.Get("Guild_092"), delegate { exitGuild(); });
            }
            else
            {
                DataPort.tip.ViewAnswer(Language.Get("Guild_077"), delegate { exitGuild(); });
            }
            
        }
        else if(clickTypeRight == 2)
        {
            //转让会长
            manageGuild(1);
        }
        else if(clickTypeRight == 3)
        {
            //任命为团长

            if (vo.userMember.LoginDay() < 1)
            {
                // A target whose LoginDay is below 1 needs a confirmation first; otherwise type 3
                // is sent directly.
                DataPort.tip.ViewAnswer(Language.Get("Guild_080"), delegate { manageGuild(3); });
            }
            else
            {
                manageGuild(3);
            }
            
        }
    }

    /// <summary>
    /// Sends the action type together with the target's gid and uid. The reply callback is empty.
    /// </summary>
    void manageGuild(int _type)
    {
        JsonData data = new JsonData();
        data["type"] = _type;
        data["gid"] = vo.userMember.gid;
        data["fid"] = vo.userMember.uid; 
        SocketController.api("Guild.manageGuild", data, delegate (JsonData _p)
        {

        },true);
    }

    void exitGuild()
    {
        JsonData data = new JsonData();
        data["gid"] = vo.userMember.gid;
        SocketController.api("Guild.exitGuild", data, delegate (JsonData _p)
        {
            // When the reply carries deletguild equal to 1, the guild is deleted locally before
            // the panel closes.
            if (((IDictionary)_p).Contains("deletguild") && (int)_p["deletguild"] == 1)
            {
                DataPort.guild.DeleteGuild();
            }
            DataPort.guild.CloseGuildPanel();
            DataPort.tip.ViewSys(Language.Get("Guild_078"));
        },true);
    }

    public void OnClickNo()
    {
        toJava(0);
    }

    public void OnClickYes()
    {
        toJava(1);
    }


    public void OnClickFriend()
    {
        // Tapping your own row opens nothing.
        if (vo.uid == DataPort.user.data.uid)
            return;
        TipUserInfoVo info = new TipUserInfoVo();
        info.uid = vo.uid.ToString();
        DataPort.tip.ViewUserInfo(info);
    }

    void toJava(int _type)
    {
        JsonData data = new JsonData();
        data["fid"] = vo.uid;
        data["type"] = _type;
        //0 拒绝、1 同意

        SocketController.api("Guild.Audit", data, delegate (JsonData _p)
        {
            // The reply is passed to the member list so it can drop this applicant.
            Guild_Member.instance.removeApply(_p);
        },true);
    }

    protected void OnDestroy()
    {

    }
}
