/*
 * Plays a sell-off animation for a drawn award. SetData shows the award in a reused CommonCell and
 * parses the converted amount from convert2Award into num. Play applies the play options, resets
 * the buttons, starts "ChouTJSellOff" from time zero and stores the completion callback. The
 * public hooks then drive the rest. OnNumberStart counts the cost text up to num and greys the
 * cell. OnAnimationShowBtnBack reveals the back button if the options allow it.
 * OnAnimationCompleted runs the stored callback. SetData must come before OnNumberStart, which
 * reads num and cell.
 */
using UnityEngine;
using UnityEngine.UI;
public class CardDrawSellOffPlayData
{
    /// <summary>
    /// Defaults: skip hidden, back shown once OnAnimationShowBtnBack runs.
    /// </summary>
    public bool isShowSkip = false;
    public bool isShowBack = true;
}
public class CardDrawSellOffVo
{
    public string award;
    public string convert2Award; //"convert2Award":"user_award:3250",//转换为award

    public System.Action OnAnimationComplete;
    public void OnDestroy()
    {
        OnAnimationComplete = null;
    }
}

public class CardDrawSellOffController : MonoBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] Text txt_Cost;
    [SerializeField] Transform transCommonCell;
    [SerializeField] Button btn_back;
    [SerializeField] Button btn_skip;

    public System.Action OnAnimationEnd;
    System.Action OnAnimationComplete;
    CommonCell cell;
    CardDrawSellOffVo Data;
    int num;
    bool isNumAnimationPlay;
    public System.Action OnClickClose;
    public System.Action OnClickSkip;
    
    private CardDrawSellOffPlayData playData = new CardDrawSellOffPlayData();
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnAnimationStart()
    {

    }
    public void OnAnimationShowBtnBack()
    {
        btn_back.gameObject.SetActive(playData.isShowBack);
    }

    public void OnAnimationCompleted()
    {
        if(OnAnimationComplete!=null) OnAnimationComplete();
    }

    public void SetData(CardDrawSellOffVo vo)
    {
        Stop();
        Data = vo;
        txt_Cost.text = string.Empty;
        //convert2Award":"user_award:3250"
        num = int.Parse(Data.convert2Award.ToArray(':', true, true)[1]);
        if(cell==null)
        {
            cell = CommonCell.Create(transCommonCell);
        }
        var data = new CommonCellData(vo.award);        
        cell.Data = data;
        // Clears grey left by an earlier OnNumberStart when the controller is reused for another
        // award.
        cell.setGrey(false);
    }
    public void Play(CardDrawSellOffPlayData data,System.Action OnCompleted = null)
    {
        playData = data;
        Reset();
        animator.Play("ChouTJSellOff", 0, 0);
        // Replaces any earlier callback; passing null makes OnAnimationCompleted a no-op.
        OnAnimationComplete = OnCompleted;
    }
    /// <summary>
    /// This overload uses default play data and stores OnCompleted as the completion callback.
    /// </summary>
    public void Play(System.Action OnCompleted = null)
    {
        playData = new CardDrawSellOffPlayData();
        Reset();
        animator.Play("ChouTJSellOff", 0, 0);
        OnAnimationComplete = OnCompleted;
    }

    public void Stop()
    {
      
    }

    public void Reset()
    {
        // Back stays hidden here even when isShowBack is true. Only OnAnimationShowBtnBack applies
        // that option.
        btn_skip.gameObject.SetActive(playData.isShowSkip);
        btn_back.gameObject.SetActive(false);
    }
    public void OnNumberStart()
    {
        // valueUpData multiplies each tweened value by num, so at 0.5 with num 3250 it shows 1625
        // in Obj2StringNumber format. valueToEnd then writes num exactly.
        Func.TweenValueTo(gameObject, 0, 1, 1, 0, "valueUpData", "valueToEnd");
        cell.setGrey();
    }
    public void valueUpData(float value)
    {
        txt_Cost.text = Func.Obj2StringNumber(value * num);
    }

    public void valueToEnd()
    {
        txt_Cost.text = Func.Obj2StringNumber(num);
    }

    private void OnDestroy()
    {
        if (Data != null)
        {
            Data.OnDestroy();
        }

        OnClickClose = null;
        OnClickSkip = null;
        OnAnimationComplete = null;
    }

    public void OnClickBtnClose()
    {
        if (OnClickClose != null)
        {
            OnClickClose();
        }
    }
    public void OnClickBtnSkip()
    {
        if (OnClickSkip != null)
        {
            OnClickSkip();
        }
        // The skip button hides after one click whether or not a listener is set.
        btn_skip.gameObject.SetActive(false);
    }
}
