/*
 * Shows a confirmation popup described by a TipEquipStoneConfirmVo. UpdateUI fills the title,
 * content and extra text, places the background at vo.position and raises it by rpy, then creates
 * one button from pref for each key of vo.dic. A button's click runs the action stored under its
 * key. After 0.05 s UpdateUIBgRect sets the background height to the content height plus 150 and
 * clamps the panel inside the visible area. OnDestroy sends "CloseStoneTip" to WeakTip, clears the
 * vo's OnComfirmSuccess and destroys the created buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonData
{
    public string label; public Action<string> act;
};

public class TipEquipStoneConfirmVo
{
    public int type;
    public User_gem gem;
    public User_equip equip;
    public Vector3 position;
    public System.Action OnComfirmSuccess;

    public string title;
    public string content;

    //传入按钮名称和对应点击事件的回调
    public Dictionary<string, System.Action> dic;

	public string extratxt = string.Empty;

    /// <summary>
    /// Default upward shift added to the background's anchored Y after it is moved to position.
    /// </summary>
    public float rpy = 44f;

    public TipEquipStoneConfirmVo(int type, User_equip equip, User_gem gem, Vector3 _pos)
    {
        this.type = type;
        this.gem = gem;
        this.equip = equip;
        this.position = _pos;
    }

    /// <summary>
    /// This constructor sets title, content, dic and extratxt, the fields UpdateUI reads for the
    /// texts and buttons.
    /// </summary>
    public TipEquipStoneConfirmVo(string title, string content, Dictionary<string, System.Action> dic, Vector3 _pos , string extratxt = "")
    {
        this.title = title;
        this.content = content;
        this.dic = dic;
        this.position = _pos;
		this.extratxt = extratxt;
    }

    public void OnDestory()
    {
        OnComfirmSuccess = null;
    }
};

public class TipEquipStoneConfirmController : UIViewController<TipEquipStoneConfirmVo>
{
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtContent;
    [SerializeField]
    private RectTransform rectBg;
    Vector3 posFrame;
    [SerializeField]
    private Transform trans_btn;
    [SerializeField]
    private Text txt_extra;

    [SerializeField]
    private Button pref;

    List<Button> listButton = new List<Button>();

    public override void UpdateUI()
    {
        base.UpdateUI();

        txtTitle.text = data.title;
		txt_extra.text = Data.extratxt;
        txtContent.text = data.content;

        posFrame = data.position;
        rectBg.position = posFrame;
        rectBg.AddAnchorPositionY(Data.rpy);

        Dictionary<string, System.Action>.KeyCollection keys = data.dic.Keys;
        foreach (string key in keys)
        {
            Button btn = UnityEngine.Object.Instantiate<Button>(pref);
            btn.transform.SetParent(trans_btn, false);
            btn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = key;
            // The listener looks its action up by btn.name when the click happens, so the name
            // must stay equal to the dictionary key.
            btn.name = key;
            btn.onClick.AddListener(() => {
                this.ActionByName(btn.name);
            });
            listButton.Add(btn);
        }

        // Delayed so the background is sized from the content's RectTransform after the current
        // layout pass rather than immediately.
        Invoke("UpdateUIBgRect", 0.05f);
    }

    private void ActionByName(string name) {
        // A click whose name is not a key does nothing.
        if (Data.dic.ContainsKey(name)) {
            Data.dic[name]();
        }
    }

    private void UpdateUIBgRect() {
        Vector2 newRectBgSize = rectBg.sizeDelta;
        newRectBgSize.y = ((RectTransform)txtContent.transform).sizeDelta.y + 150;
        Vector2 newRectBgPos =rectBg.anchoredPosition;

        Canvas uiCanvas = this.GetComponentInParent<Canvas>();
        Vector2 parentCanvasSize = uiCanvas.transform.rectTransform().sizeDelta;
        float bgWidth=parentCanvasSize.x, bgHeight = parentCanvasSize.y;
        // The usable width is scaled to a 9:16 frame: a 1280x720 canvas gives 1280 × 0.5625 /
        // 1.778 ≈ 405, while a 1080x1920 canvas keeps 1080.
        float defaultRatio = 9 / 16f;
        float currentRatio = (1f * parentCanvasSize.x / parentCanvasSize.y);
        bgWidth = bgWidth * defaultRatio / currentRatio;


        // The clamps treat anchoredPosition as measured from the canvas centre. With a panel 400
        // wide at x = -100 and a usable width of 405, the left edge test gives 200 + 100 = 300 >
        // 202.5, so x becomes 200 - 202.5 = -2.5.
        if (newRectBgSize.x / 2 - newRectBgPos.x > bgWidth / 2)
        {
            newRectBgPos.x = newRectBgSize.x / 2 - bgWidth / 2;
            this.rectBg.anchoredPosition = newRectBgPos;
        }
        else if(newRectBgSize.x / 2 + newRectBgPos.x > bgWidth / 2)
        {
            newRectBgPos.x = bgWidth / 2 - newRectBgSize.x / 2 ;
            this.rectBg.anchoredPosition = newRectBgPos;
        }

        // The height uses the full canvas height with no ratio correction, and it is checked
        // against the recomputed panel height, not the current one.
        if (newRectBgSize.y / 2 - newRectBgPos.y > bgHeight / 2)
        {
            newRectBgPos.y = newRectBgSize.y / 2 - bgHeight / 2;
            this.rectBg.anchoredPosition = newRectBgPos;
        }
        else if (newRectBgSize.y / 2 + newRectBgPos.y > bgHeight / 2)
        {
            newRectBgPos.y = bgHeight / 2 - newRectBgSize.y / 2;
            this.rectBg.anchoredPosition = newRectBgPos;
        }
    }

    private void OnDestroy()
    {
        WeakTip.onClickBtnNext(null, "CloseStoneTip");
        // Clears the success callback held by the vo, which can outlive this view.
        Data.OnDestory();

        if (listButton != null)
        {
            foreach (Button btn in listButton)
            {
                Destroy(btn.gameObject);
            }
            listButton.Clear();
        }
        listButton = null;
    }

    public void OnClickClose()
    {
        MainController.CloseUI("TipEquipStoneConfirm");
    }
}
