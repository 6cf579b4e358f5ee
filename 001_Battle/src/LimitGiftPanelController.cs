/*
 * Renders one gift from LimitGiftPanelVo: logo, name, spar and price texts, a discount badge,
 * award cells and a countdown. Title and countdown colors come from the gift's JSON style or from
 * a built-in default. UpdateUI draws everything and starts the countdown, which runs as a
 * repeating one-second UpdateActTime invoke. The invoke is cancelled on disable or destroy and
 * restarted on enable when data is present. When the remaining time reaches zero, OnTimeEnd is
 * raised and the invoke is cancelled. A buy click is passed to OnClickCharge, and
 * LimitGiftController sets both callbacks.
 */
using System.Collections.Generic;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimitGiftPanelController : UIDataController<LimitGiftPanelVo>
{

    [SerializeField]
    protected Image img_log;
    [SerializeField]
    protected Text txt_name;
    [SerializeField]
    protected Text txt_spar;
    [SerializeField]
    protected Text txt_orgPrice;
    [SerializeField]
    protected Text txt_cout;
    [SerializeField]
    protected Transform trans_cout;
    [SerializeField]
    protected Transform trans_awards;

    [SerializeField]
    protected Text txt_time;

    [SerializeField]
    protected TextMeshProUGUI txt_btnPrice;

    [SerializeField]
    GameObject pref_cell;

    [SerializeField]
    Sprite[] spr_act;
    /// <summary>
    /// Award cells created so far, reused by index across updates.
    /// </summary>
    List<LimitGiftCell> listCells;

    public  System.Action<LimitGiftPanelVo> OnClickCharge;
    public  System.Action<LimitGiftPanelVo> OnTimeEnd;


    private void OnEnable()
    {
        if (Data != null)
        { UpdateTime(); }
 
    }

    private void OnDisable()
    {
        CancelTime();
        

    }

    private void Awake()
    {
        listCells = new List<LimitGiftCell>();
    }

    void UpdateActTime()
    {
        if (Data != null && Data.ucg != null)
        {
            // A timeEnd of -1 or 0 means the offer has no countdown, so the time label is hidden.
            if(Data.ucg.timeEnd != -1 && Data.ucg.timeEnd != 0)
            {               
                txt_time.gameObject.SetActive(true);

                // Remaining time is the end time minus the server time. An end of 1000 at server
                // time 940 leaves 60, which is shown after the 33001 text in the d/h/m/s format.
                int time=Data.ucg.timeEnd - Singleton.Instance.curServerTime;
                // Raising OnTimeEnd and then cancelling means the event fires once per running
                // countdown.
                if (time <=0)
                {
                    if (OnTimeEnd != null) {
                        OnTimeEnd(Data);
                    }
                    CancelTime();
                }
                else 
                {
                    txt_time.text=Language.Get(33001) + Func.dateFormat("d/h/m/s", time); 
                }
            }
            else
            {
                txt_time.gameObject.SetActive(false);
            }
        }

    }
    void UpdateTime()
    {
        if (Data != null && Data.ucg != null)
        {
            // A gift without a countdown stops any timer left from a previous gift. The IsInvoking
            // check keeps a second repeating invoke from being stacked when UpdateUI runs again.
            if (Data.ucg.timeEnd == -1 || Data.ucg.timeEnd == 0)
            {
                CancelTime();
                return;
            } 
            else 
            {
                if(IsInvoking("UpdateActTime"))
                {
                    return;
                }
                InvokeRepeating("UpdateActTime",0f,1f);
            }               
        }
        else
        {
            CancelTime();
        }

    }

    void CancelTime()
    {
        if(IsInvoking("UpdateActTime"))
        {
            CancelInvoke("UpdateActTime");
        }
        
    }

    void UpdateCurAwards(string awards)
    {
        // Award strings are split on commas. With three cells and "a,b", cells 0 and 1 get new
        // data and cell 2 is hidden; with five awards, two new cells are added under trans_awards.
        string[] list = awards.ToArray(',');
        int i = 0;
        for (; i < list.Length; i++)
        {
            LimitGiftCell cell;
            LimitGiftCellVo vo;
            // Existing cells are reused by index; new cells are created only for awards beyond
            // the current list.
            if (i >= listCells.Count)
            {
                var item = GameObject.Instantiate(pref_cell);
                item.transform.SetParent(trans_awards, false);
                listCells.Add(cell = item.GetComponent<LimitGiftCell>());

            }
            else
            {
                vo = listCells[i].Data;
                cell = listCells[i];
                listCells[i].gameObject.SetActive(true);
            }
            vo = new LimitGiftCellVo();
            vo.award = list[i];
            cell.Data = vo;
        }
        // Cells past the current award count are hidden, not destroyed, so later updates can reuse
        // them.
        for (; i < listCells.Count; i++)
        {
            if (listCells[i] != null) listCells[i].gameObject.SetActive(false);
        }
    }
    void SetTextFormat()
    {
        //title的颜色
        Color32 colorTitle = Func.UInt32ToColor(0xffffffff);
        //title的阴影颜色
        Color32 colorTitleShadow = Func.UInt32ToColor(0x80);
        //title的描边色
        Color32 colorTitleOut = Func.UInt32ToColor(0xff0000ff);

        //倒计时时间的颜色
        Color32 colorTime = Func.UInt32ToColor(0xffffffff);
        //倒计时的阴影色
        Color32 colorTimeShadow = Func.UInt32ToColor(0x80);

        JsonData classJD =null;
        JsonData txtJD = new JsonData();

        // The gift's own GiftProperty is used only when it has a txtStyle entry; otherwise the
        // default style chosen by the gift's pic is used.
        if (Data.ucg != null && Data.ucg.GiftProperty != null)
        {
            classJD = Data.ucg.GiftProperty;            
            if(!classJD.Keys.Contains(LimitGiftText.TXT_STYLE))
            {
                classJD = GetDefaultTextFormat();
            }
        }
       else
       {       
           classJD = GetDefaultTextFormat();
       }   


        if (classJD != null)
        {
            if (classJD.Keys.Contains(LimitGiftText.TXT_STYLE))
            {
                txtJD = classJD[LimitGiftText.TXT_STYLE];                
            }

            // Each color key overrides its built-in default on its own. A style that sets only
            // titleColor keeps the default shadow, outline and countdown colors.
            if (txtJD.Keys.Contains(LimitGiftText.COLOR_TEXT_TITLE))
            {
                string s_colorTitle = txtJD[LimitGiftText.COLOR_TEXT_TITLE].ToString();
                colorTitle = Func.Obj2Color(s_colorTitle);
            }
            if (txtJD.Keys.Contains(LimitGiftText.COLOR_OUTLINE_TITLE))
            {
                string s_colorOut = txtJD[LimitGiftText.COLOR_OUTLINE_TITLE].ToString();
                colorTitleOut = Func.Obj2Color(s_colorOut);

            }
            if (txtJD.Keys.Contains(LimitGiftText.COLOR_SHADOW_TITLE))
            {
                string s_colorTitleShadow =txtJD[LimitGiftText.COLOR_SHADOW_TITLE].ToString();
                colorTitleShadow = Func.Obj2Color(s_colorTitleShadow);

            }
            if (txtJD.Keys.Contains(LimitGiftText.COLOR_TEXT_TIME))
            {
                string s_colorTime = txtJD[LimitGiftText.COLOR_TEXT_TIME].ToString();
                colorTime = Func.Obj2Color(s_colorTime);

            }
            if (txtJD.Keys.Contains(LimitGiftText.COLOR_SHADOW_TIME))
            {
                string s_colorTimeShadow = txtJD[LimitGiftText.COLOR_SHADOW_TIME].ToString();
                colorTimeShadow = Func.Obj2Color(s_colorTimeShadow);
            }
        }
        txt_name.color = colorTitle; 
        // Shadow and Outline are optional components, and a missing one is skipped.
        Shadow ts = txt_name.gameObject.GetComponent<Shadow>();
        if (ts != null)
        {
            ts.effectColor = colorTitleShadow; 
        }
        Outline to = txt_name.gameObject.GetComponent<Outline>();
        if (to != null)
        {
            to.effectColor = colorTitleOut;
        }
        txt_time.color = colorTime;
       ts = txt_time.gameObject.GetComponent<Shadow>();
        if (ts != null)
        {
            ts.effectColor = colorTimeShadow;          
        }
    }

    JsonData GetDefaultTextFormat()
    {
        int i = 0;
        // A non-numeric pic uses style 0, and an index at or past the end uses the last style.
        // With three styles, pic "5" reads entry 2.
        if (!int.TryParse(Data.ucg.pic, out i))
        {
            i = 0;
        }
        int n = LimitGiftTextDefultStyle.DATA.Length;
        string jsonStr = LimitGiftTextDefultStyle.DATA[i < n ? i : n - 1];
        return LitJson.JsonMapper.ToObject(jsonStr);

    }
    private void OnDestroy()
    {
        if (listCells != null)
        {
            listCells.Clear();
        }
        CancelTime();
        OnClickCharge = null;
        OnTimeEnd = null;
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        UpdateActTime();
        UpdateTime();
        try{
            // Any failure, such as a non-numeric pic or an index past spr_act, falls back to the
            // first sprite.
            img_log.sprite = spr_act[int.Parse( Data.ucg.pic)];
        }
        catch
        {
            img_log.sprite = spr_act[0];
        }
        img_log.SetNativeSize();

        SetTextFormat();

        txt_name.text = Data.ucg.name.ToString();
        txt_spar.text=  Language.Get(51002, Func.Obj2StringNumber(Data.ucg.spar));
        txt_orgPrice.text= Language.Get(51003, Data.ucg.symbol + Func.Obj2StringNumber(Data.ucg.priceOrg));
        txt_btnPrice.text= Data.ucg.symbol + Func.Obj2StringNumber(Data.ucg.price);
        // The discount is GetCout() times 10, shown with one decimal; a value of 0.35 gives 3.5.
        float b = Data.ucg.GetCout() * 100f / 10f;
        txt_cout.text = Language.Get(51004, b.ToString("f1"));
        // The badge is widened to the text's preferred width plus 20 so it fits the discount text.
        trans_cout.rectTransform().SetWdith(txt_cout.preferredWidth + 20);
        UpdateCurAwards(Data.ucg.awards);

    }

    public void OnClickBuy()
    {
        if (OnClickCharge != null)
        {
            OnClickCharge(this.Data);
        }
        return;
    }
}
public class LimitGiftPanelVo
{
    public User_charge_gift ucg;
}
/// <summary>
/// Keys read from a gift's style JSON. The comment below shows the expected shape, with the
/// txtStyle object holding the color strings.
/// </summary>
public class LimitGiftText
{
    //j解析s的说明
    //其中classJD["txtStyle"][...]为输出的值
    //格式如下：
    //{
    //    "txtStyle": {
    //        "titleColor": "0xffff00ff",
    //        "titleSColor":"0x4000007f",
    //        "titleOColor": "0x0154b7ff",
    //        "timeColor": "0xffff00ff",   
    //        "timeSColor":"0x4000007f"
    //    }
    //}

    public static string TXT_STYLE = "txtStyle";
    //标题的颜色
    public static string COLOR_TEXT_TITLE = "titleColor";
    //标题的阴影颜色
    public static string COLOR_SHADOW_TITLE = "titleSColor";
    //标题的描边色
    public static string COLOR_OUTLINE_TITLE = "titleOColor";


    //倒计时的颜色
    public static string COLOR_TEXT_TIME = "timeColor";
    //倒计时的阴影色
    public static string COLOR_SHADOW_TIME = "timeSColor";
}

/// <summary>
/// 限时礼包 右侧版面标题颜色 和倒计时颜色 默认值
/// </summary>
public class LimitGiftTextDefultStyle
{
    /// <summary>
    /// Default styles in the txtStyle format, indexed by the gift's pic through
    /// GetDefaultTextFormat.
    /// </summary>
    public static string[] DATA = new string[]
    {     
        "{\"txtStyle\":{\"titleColor\":\"0xF9E801FF\",\"titleSColor\":\"0x0B144E7F\",\"titleOColor\":\"0x184687FF\",\"timeColor\":\"0x0A008AD2\",\"timeSColor\":\"0x000E417F\"}}",
        "{\"txtStyle\":{\"titleColor\":\"F9E801FF\",\"titleSColor\":\"0B144E7F\",\"titleOColor\":\"451887FF\",\"timeColor\":\"66008AD2\",\"timeSColor\":\"8801697F\"}}",
        "{\"txtStyle\":{\"titleColor\":\"0xF9E801FF\",\"titleSColor\":\"0x4E230B7F\",\"titleOColor\":\"0x7D2C00FF\",\"timeColor\":\"0x8A3600D2\",\"timeSColor\":\"0x411F007F\"}}"
    };
}
