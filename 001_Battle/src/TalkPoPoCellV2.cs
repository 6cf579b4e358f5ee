/*
 * A dialogue bubble with a speaker name and text that is typed out by RunTalkDialog. The bubble
 * fades in with iTween when shown, and it slides to a target while its mask fades when it is
 * pushed back. setText may come before Start: it then only stores its values, and Start runs the
 * first updataUI and fades the bubble in. isTalkEnd is set by the typing callback and isAlphaEnd
 * by the end of a fade. isCanNext needs both, and the movement's end fires moveEndCB.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkPoPoCellV2 : MonoBehaviour
{

    [SerializeField] Text txt_Name;
    [SerializeField] Text txt_Talk;
    [SerializeField] RectTransform jianTou;
    [SerializeField] RectTransform jianTouTip;
    [SerializeField] CanvasGroup mask;

    RunTalkDialog runTalk;
    CanvasGroup canv;
    string str;
    string strName;

    bool isTalkEnd;
    bool isMoveEnd;
    public bool isAlphaEnd;

    System.Action talkEndCB;
    System.Action moveEndCB;

    public bool isLeft = true;
    bool isFirstStart = true;
    // Awake is called before Update

    void Awake()
    {
        if (jianTouTip)
        {
            jianTouTip.gameObject.SetActive(false);
        }
        runTalk = this.gameObject.GetComponent<RunTalkDialog>();
        canv = this.gameObject.GetComponent<CanvasGroup>();
        this.mask.gameObject.SetActive(true);
        // The bubble and its mask start fully transparent; the fades raise them from here.
        this.mask.alpha = canv.alpha = 0;
    }

    // Start is called before Update
    void Start()
    {
        if (isFirstStart)
        {
            isFirstStart = false;
            updataUI();
        }
        Show(0.4f);
    }



    public void setText(string _name, string _str, bool _isLeft, System.Action _talkEndCB, System.Action _moveEndCB)
    {
        this.talkEndCB = _talkEndCB;
        this.moveEndCB = _moveEndCB;

        this.strName = _name;
        this.isLeft = _isLeft;
        this.str = _str;
        // Before Start has run, the values are only stored; Start calls updataUI so runTalk is
        // used only once Awake has got it.
        if (isFirstStart) return;
        updataUI();
    }

    void updataUI()
    {
        this.isTalkEnd = false;
        txt_Name.text = strName;
        // The pointer is moved to a fixed x for the left or right speaker, and its y is kept.
        jianTou.anchoredPosition = new Vector2(isLeft ? 69 : 483, jianTou.anchoredPosition.y);
        // runTalk gets the text as one single line; talkEnd runs when it has finished.
        runTalk.setData(new string[] { str }, talkEnd);
    }

    public bool isCanNext()
    {
        return this.isTalkEnd && this.isAlphaEnd;
    }

    public void OnClickNext()
    {
        runTalk.OnClickNext();
    }

    void talkEnd()
    {
        this.isTalkEnd = true;
        if (jianTouTip)
        {
            jianTouTip.gameObject.SetActive(true);
        }
        if (talkEndCB != null)
        {
            talkEndCB();
        }
    }

    public void Show(float time = 0.5f)
    {
        jianTou.gameObject.SetActive(true);
        if (jianTouTip)
        {
            jianTouTip.gameObject.SetActive(false);
        }
        // This fade drives the bubble's CanvasGroup through valueToShowUpdate.
        AlphTo(0, 1, time, "valueToShowUpdate");
    }

    public void HideMoveTo(Vector2 endXY, float time)
    {
        jianTou.gameObject.SetActive(false);
        if (jianTouTip)
        {
            jianTouTip.gameObject.SetActive(false);
        }
        // This fade drives the mask group rather than the bubble, so the mask alpha rises while
        // the bubble moves.
        AlphTo(0, 1, time, "valueToDownUpdate");

        Vector2 startXY = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y);
        moveTo(startXY, endXY, time, 0);
    }

    void valueToShowUpdate(float value)
    {
        if (canv)
        {
            canv.alpha = value;
        }
    }

    void valueToDownUpdate(float value)
    {
        if (mask)
        {
            this.mask.alpha = value;
        }
    }

    /// <summary>
    /// iTween calls the update method by name on this object with each tweened value from 0 to 1,
    /// then calls valueToEnd to set isAlphaEnd.
    /// </summary>
    void AlphTo(float from, float to, float time, string updataFunc)
    {
        isAlphaEnd = false;
        System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
        hashtable = new System.Collections.Hashtable();
        hashtable.Add("from", 0);
        hashtable.Add("to", 1);
        hashtable.Add("onupdate", updataFunc);
        hashtable.Add("onupdatetarget", this.gameObject);
        hashtable.Add("time", time);
        hashtable.Add("islocal", true);
        hashtable.Add("oncomplete", "valueToEnd");
        iTween.ValueTo(this.gameObject, hashtable);
    }


    void valueToEnd()
    {
        isAlphaEnd = true;
    }

    /// <summary>
    /// The object is switched on and put at the start point before the tween, so the move always
    /// starts from startXY after any delay.
    /// </summary>
    void moveTo(Vector2 startXY, Vector2 endXY, float time, float delayTimer = 0)
    {
        isMoveEnd = false;
        this.gameObject.SetActive(true);
        this.transform.localPosition = new Vector3(startXY.x, startXY.y, 0);
        System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
        hashtable = new System.Collections.Hashtable();
        hashtable.Add("delay", delayTimer);
        hashtable.Add("time", time);
        hashtable.Add("islocal", true);
        hashtable.Add("x", endXY.x);
        hashtable.Add("y", endXY.y);
        hashtable.Add("oncomplete", "moveToEnd");
        iTween.MoveTo(this.gameObject, hashtable);
    }

    void moveToEnd()
    {
        isMoveEnd = true;
        // The owner is told when the move ends; TalkPoPoV2 uses this to drop its oldest bubble.
        if (moveEndCB != null)
        {
            moveEndCB();
        }
    }
}
