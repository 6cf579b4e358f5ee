/*
 * Fills one row of the title list from a TitleMessageCellVo and passes its equip and unequip
 * buttons on to listeners. Assigning the vo property runs Init. Init sets the title, condition and
 * property texts, shows or hides the icon and buttons by title type, and places the texts at fixed
 * x values from TitleMessageCellConst. It then shows either the progress bar or the complete mark,
 * depending on the vo's isComplete. TitleMessageCellVo is filled in two steps: static fields come
 * from a Base_title row, then server state comes from a User_title. Its bt reference backs both
 * the property text and the red-dot check.
 */
using UnityEngine;
using System;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class TitleMessageCell : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI titleName;
    [SerializeField]
    private TextMeshProUGUI conditionInfo;
    [SerializeField]
    private TextMeshProUGUI proInfo;
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Button dressUp;
    [SerializeField]
    private Button dressDown;
    [SerializeField]
    private Image complete;

    [SerializeField]
    private GameObject slide;
    [SerializeField]
    private GameObject red;
    [SerializeField]
    private UISliderController progress;
    [SerializeField]
    private TextMeshProUGUI ProgressText;

    /// <summary>
    /// Set only through the vo property, whose setter redraws the whole row. Init and the other
    /// methods read it without a null check, so a vo must be assigned first.
    /// </summary>
    private TitleMessageCellVo _vo;

    public Action<TitleMessageCellVo> actionClickDressUp;
    public Action<TitleMessageCellVo> actionClickDressDown;

    /// <summary>
    /// Defaults that Awake replaces with localized text. LESS_TIME_STR goes between the title name
    /// and its countdown.
    /// </summary>
    string LESS_TIME_STR = "   剩余时间：";
    string PRO_INFO_STR = "全体";
    private void Awake()
    {
        LESS_TIME_STR = Language.Get(33001);
        PRO_INFO_STR = Language.Get(33002);
    }


	void Start ()
    {
       
    }

	void OnDestroy()
    {
        // Dropping the callbacks and the vo leaves the destroyed row holding no references to its
        // listeners or data.
        actionClickDressUp = null;
        actionClickDressDown = null;
        _vo = null;
    }

    private void Init()
    {
        UpdateUITitle();
        conditionInfo.text = _vo.conditionInfo;
        proInfo.text = Language.Get(285, _vo.getProMessage());
       
        // Types 0 and 2 have no icon and no buttons, so both texts move to a fixed offset from the
        // cell's left edge: -618 * 0.5 + 31 = -278.
        if(_vo.type == 0 || _vo.type == 2)
        {
            icon.gameObject.SetActive(false);
            dressUp.gameObject.SetActive(false);
            dressDown.gameObject.SetActive(false);
            var offset = conditionInfo.rectTransform.sizeDelta.x;
            float CELL_WIDTH = TitleMessageCellConst.CELL_WIDTH;
            var pos = conditionInfo.rectTransform.localPosition;
            pos.x = -CELL_WIDTH * 0.5f + TitleMessageCellConst.NORMAL_TEXT_START_X;
            conditionInfo.rectTransform.localPosition = pos;


            pos = proInfo.rectTransform.localPosition;
            offset = proInfo.rectTransform.sizeDelta.x;
            pos.x = -CELL_WIDTH * 0.5f + TitleMessageCellConst.NORMAL_TEXT_START_X;
            proInfo.rectTransform.localPosition = pos;
        }
        else if(_vo.type == 1)
        {
            // Type 1 loads its icon sprite from the "icon/title" bundle by the vo's icon name,
            // then sizes the image to the sprite.
            icon.gameObject.SetActive(true);
            icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", _vo.icon);
            icon.SetNativeSize();

            // No button is offered until the title is complete. Once it is complete, exactly one
            // shows: unequip when isEquip is set, equip otherwise.
            if (_vo.isComplete() == false)
            {
                dressUp.gameObject.SetActive(false);
                dressDown.gameObject.SetActive(false);
            }
            else
            {
                if (_vo.isEquip)
                {
                    dressDown.gameObject.SetActive(true);
                    dressUp.gameObject.SetActive(false);
                }
                else
                {
                    dressDown.gameObject.SetActive(false);
                    dressUp.gameObject.SetActive(true);
                }
            }

            //调整位置
            var pos = proInfo.transform.localPosition;
            // Type 1 places both texts at the same fixed x of -219.8, further right than the -278
            // used for types without an icon.
            pos.x = TitleMessageCellConst.PRO_STARTVX;
            proInfo.transform.localPosition = pos;

            pos = conditionInfo.transform.localPosition;
            pos.x = TitleMessageCellConst.INFO_STARTVX;
            conditionInfo.transform.localPosition = pos;
        }

        // A type other than 0, 1 or 2 skips both branches above and keeps the icon, buttons and
        // positions the row already had, but it still gets this completion state.
        if (_vo.isComplete() == false)
        {
            slide.gameObject.SetActive(true);
            complete.gameObject.SetActive(false);

            progress.gameObject.SetActive(true);
            // Progress only moves for order 1; any other order shows an empty bar. The target is
            // num when num > 1, else totalCount, the same rule as isComplete. For example, count
            // 3, num 1, totalCount 10 gives 0.3 and "30%".
            setProgress((_vo.order == 1 ? (float)_vo.count / (float)(_vo.num > 1 ? _vo.num : _vo.totalCount) : 0));

            //文字颜色
            proInfo.color = Color.white;
        }
        else
        {
            complete.gameObject.SetActive(true);
            slide.gameObject.SetActive(false);
            progress.gameObject.SetActive(false);

            // Completed titles tint the property text to RGB (250, 253, 205) and keep its alpha;
            // incomplete ones reset it to white.
            var data = proInfo.color;
            data.r = 250 / 255f;
            data.g = 253 / 255f;
            data.b = 205 / 255f;
            proInfo.color = data;
        }     
    }

    private void updateRed()
    {
        // The red dot is hidden for Base_title type 0. Otherwise it shows only when the red record
        // for this user and title id under "role/property/title" reads 0 and status is 1. This
        // reads bt.type, not the vo's own type, so the vo must still hold its Base_title.
        int uid = DataPort.user.GetUser().uid;
        int id = _vo.id;
        int type = _vo.bt.type;
        if(type == 0)
        {
            red.SetActive(false);
            return;
        }
        int redData = DataPort.redMessage.ReadRedRecord(uid.ToString(), "role/property/title", id.ToString());
        if(redData == 0 && _vo.status == 1)
        {
            red.SetActive(true);
        }
        else
        {
            red.SetActive(false);
        }
    }

    /// <summary>
    /// The countdown is recomputed from the current server time on each call. Type 1 gets it only
    /// while status is 1 and timeEnd is nonzero. Types 0 and 2 show the bare name, and any other
    /// type leaves the text unchanged.
    /// </summary>
    public void UpdateUITitle()
    {
        if (_vo.type == 1)
        {
            if(_vo.status == 1 && _vo.timeEnd != 0)
            {
                titleName.text = formatSpecial(_vo.name, _vo.timeEnd - Singleton.Instance.curServerTime);
            }
            else
            {
                titleName.text = _vo.name;
            }
        }
        else if(_vo.type ==0 || _vo.type == 2)
        {
            titleName.text = _vo.name;
        }
    }

    private string formatSpecial(string name, int time)
    {
        // An end time already passed shows the bare name. Zero is not passed, so a title ending
        // exactly now still shows its suffix.
        if(time < 0)
        {
            return name;
        }
        return name + LESS_TIME_STR + Func.dateFormat("xx:xx:xx", time);
    }
    #region 属性
    public TitleMessageCellVo vo
    {
        get { return _vo; }
        set
        {
            // Assigning is the only thing that triggers Init, so changing fields on the same vo
            // object afterwards needs the property set again to redraw.
            _vo = value;
            Init();
        }
    }
    #endregion

    #region 进度条
    private void setProgress(float value)
    {
        // The bar takes the raw fraction, while the label is clamped and truncated: 0.456 shows
        // "45%", and any value at or above 1 shows "100%".
        var v = value >= 1f ? 100f : (value * 100f);
        var i = (int)v;
        progress.fillAmount = value;
        ProgressText.text = (i + "%");
    }
    #endregion

    #region 按钮事件处理
    public void OnClickDressUp()
    {
        // Both handlers pass the current vo to the listener and do nothing when no listener is
        // set.
        if(actionClickDressUp != null)
        {
            actionClickDressUp(_vo);
        }
    }
    public void OnClickDressDown()
    {
        if(actionClickDressDown != null)
        {
            actionClickDressDown(_vo);
        }
    }
    #endregion
}

public class TitleMessageCellConst
{
    //普通称号 基础称号 文本初始的x坐标
    public const float NORMAL_TEXT_START_X = 31;
    //bt 属性label 的x坐标
    public const float PRO_STARTVX = -219.8f;
    public const float INFO_STARTVX = -219.8f;

    /// <summary>
    /// CELL_WIDTH is halved in Init to find the cell's left edge, and NORMAL_TEXT_START_X is
    /// measured from there.
    /// </summary>
    public const float CELL_WIDTH = 618;
}

/// <summary>
/// Combines a title's table data with the player's server state. Call setBaseDataFromBaseTitle
/// before setData, because setData reads type.
/// </summary>
public class TitleMessageCellVo
{
    public int type;
    public int id;
    public string name;
    public string conditionInfo;
    public string proInfo;
    public string icon;  //特殊称号才有图标
    public bool isEquip;
    public int status;//是否已经装备
    public int count;
    public int totalCount;
    public int num;//num > 1 时表示进度条需要的整数 ， 为1时以totalCount 为进度
    public int genre;
    public int sort;
    public int order;
    public int timeEnd;

    public Base_title bt;
    public int isOpen;

    public void setBaseDataFromBaseTitle(Base_title value)
    {
        bt = value;
        id = bt.id;
        name = bt.name;
        genre = bt.genre;
        type = bt.type;
        conditionInfo = bt.info;
        proInfo = bt.property;
        totalCount = bt.condition;
        num = bt.num;
        sort = bt.sort;
        icon = bt.urlPic;
        order = bt.orderfunc;
    }

    //服务器端数据加入
    public void setData(User_title ut)
    {
        // timeEnd is taken only for type 1 titles whose status is 1; other titles keep their
        // earlier timeEnd. status is always overwritten.
        if(type == 1 && ut.status == 1)
        {
            timeEnd = ut.endTime;
        }
            
        status = ut.status;
    }

    //判断进度条为多少
    public bool isComplete()
    {
        // num 5 with totalCount 20 completes at count 5, while num 1 with totalCount 20 needs
        // count 20.
        return count >= (num > 1 ? num: totalCount);
    }

    public void remove()
    {
        // Dropping prop makes getProMessage build a new Property from bt on its next call.
        bt = null;
        prop = null;
    }

    private Property prop;
    public string getProMessage()
    {
        // The Property built from bt is cached, so a later change to bt is not reflected until
        // remove clears it. The ToStringArray result is joined with single spaces.
        if (prop == null)
            prop = new Property(bt);
        return prop.ToStringArray(":+", false).ToString(" ");
    }
}
