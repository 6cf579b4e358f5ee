/*
 * Shows a card's fragment progress as either a "new" marker or a bar. The bar is tweened by
 * iTween, which calls tweenValue to set the bar's x scale, while labels show the amount added and
 * current/needed. setDataPF and setDataHasPet call setData, which writes a default tip, and then
 * overwrite that tip with their own text.
 */
using UnityEngine;
using TMPro;

public class StoneSlide : MonoBehaviour {

    [SerializeField]
    private GameObject slideObjCont;
    [SerializeField]
    private GameObject img_new;
    [SerializeField]
    private UnityEngine.UI.Image slide;
    [SerializeField]
    private GameObject slideEff;
    [SerializeField]
    private GameObject addStoneEff;
    [SerializeField]
    private UnityEngine.UI.Text txt_addStone;
    [SerializeField]
    private UnityEngine.UI.Text txt_num;
    [SerializeField]
    private TextMeshProUGUI txt_Tip;

    void Start()
    {
    }

	public void setDataNew()
    {
        img_new.gameObject.SetActive(true);
        slideObjCont.gameObject.SetActive(false);
    }

    public void setDataPF(bool isHeroPF,float scale, float oldToTween, int changeNum, int oldCard,int grow)
    {
        setData(false, scale, oldToTween, changeNum, oldCard, grow);
        if (isHeroPF)
        {
            txt_Tip.text = Language.Get(50051);
        } else {
            txt_Tip.text = Language.Get(50052);
        }
    }

    public void setDataHasPet(float scale, float oldToTween, int changeNum, int oldCard, int grow)
    {
        setData(false, scale, oldToTween, changeNum, oldCard, grow);
        txt_Tip.text = Language.Get(20006);
    }

    /// <summary>
    /// With _isNew, only the marker is shown. Otherwise scale is clamped to 0..1, and a full bar
    /// turns on slideEff. A start value at or above the target is reset to 0, so the bar always
    /// grows: old 0.8 with new 0.5 tweens from 0 to 0.5.
    /// </summary>
    public void setData(bool _isNew,float scale,float oldToTween,int changeNum,int oldCard,int grow)
    {
        if (_isNew)
        {
            img_new.gameObject.SetActive(true);
            slideObjCont.gameObject.SetActive(false);
        }else
        {
            img_new.gameObject.SetActive(false);
            slideObjCont.gameObject.SetActive(true);
            txt_Tip.text = Language.Get(50052);
            txt_addStone.text = "+" + changeNum;
            txt_num.text = oldCard + "/" + grow;

            if (scale > 1)
            {
                scale = 1;
            }

            if (scale < 0)
            {
                scale = 0;
            }

            if (scale >= 1) {
                slideEff.gameObject.SetActive(true);
            }else {
                slideEff.gameObject.SetActive(false);
            }

            if (oldToTween >= scale)
            {
                oldToTween = 0;
            }

            // Turning the effect off and on again re-enables it on every call.
            addStoneEff.gameObject.SetActive(false);
            addStoneEff.gameObject.SetActive(true);
            // Sets the start width at once so the previous width is not shown before the tween's
            // first update.
            tweenValue(oldToTween);
            // iTween calls tweenValue by name on this object for 0.5 seconds, moving from the
            // start value to the clamped scale.
            iTween.ValueTo(slide.gameObject, iTween.Hash("from", oldToTween, "name", "upSlite", "to", scale, "time", 0.5, "onupdate", "tweenValue", "onupdatetarget", this.gameObject));
        }
    }

    /// <summary>
    /// Changes only the x scale, so the bar fills horizontally.
    /// </summary>
    void tweenValue(float value) {
        slide.transform.localScale = new Vector3(value, 1, 1);
    }
}
