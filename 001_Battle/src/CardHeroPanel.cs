/*
 * Shows a showcase of heroes listed in the base_cardShow table. Each entry's pid is looked up as a
 * base pet, and its card, background sprite, quality effects and 3D model are displayed. Buttons
 * and horizontal swipes move currID with wraparound and call setVo, which removes the previous
 * model and starts an asynchronous model load; loadToken discards loads that finish out of date. A
 * loaded model plays cardGoStand, and the end event of that animation calls heroWin for the win
 * action, sound, quality badge and stand light.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DB;

public class CardHeroPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened panel.
    /// </summary>
    public static CardHeroPanel instances;
    [SerializeField]
    private HeroCard cardHero;
    [SerializeField]
    private Image cardImgBG;
    [SerializeField]
    private Animator animCardReturn;
    [SerializeField]
    private GameObject StandPoint;
    [SerializeField]
    private GameObject StandLight;
    [SerializeField]
    private Animator goStandAnim;

    [SerializeField]
    private Button btnLeft;
    [SerializeField]
    private Button btnRight;

    [SerializeField]
    private QualityImage ssr;
    [SerializeField]
    private GameObject[] StandLightEffs;
    private Base_pet vo;
    private PersonModel heroModel;
    private List<Base_cardShow> listPIDS;
    private int currID;
    [SerializeField]
    private GameObject[] QualityReadEffs;
    [SerializeField]
    private GameObject[] QualityOrangeEffs;

    /// <summary>
    /// Incremented for each model request; only the callback whose token still matches is kept.
    /// </summary>
    private int loadToken;
    /// <summary>
    /// Horizontal distance in pixels, compared with Input.mousePosition, that a drag must reach to
    /// count as a page turn.
    /// </summary>
    private float dragXValueOnDrag = 20f;　//拖拉判斷的值
    private Vector3 beginPos;
    private Vector3 endPos;
    private float dragX;
    /// <summary>
    /// False when the drag began on a button, so the drag handlers ignore it.
    /// </summary>
    private bool candDraw;

    private void Awake()
    {
        instances = this;
        listPIDS = DBManager.I.DBH.SelectDB<Base_cardShow>("base_cardShow", "1", string.Empty);
        currID = UnityEngine.Random.Range(0, listPIDS.Count - 1);
        // The quality badge and all stand lights stay hidden until heroWin runs.
        ssr.Quality = -1;
        setStandEff(-1);
    }
    private void Start()
    {
        cardHero.GetComponent<FollowObjDrag>().enabled = false;
        setVo();
    }
    private void OnDisable()
    {
        if (heroModel != null)
            heroModel.StopPetWinSound();

        ssr.Quality = -1;
    }
    private void setVo()
    {
        // An empty or missing list leaves the panel unchanged.
        if ((listPIDS == null) || (listPIDS.Count == 0))
            return;

        print("cardID" + currID);
        Base_pet _basePet = DataPort.pet.SelectFirstBase(listPIDS[currID].pid);
        // If there is no matching pet, the previous hero stays on screen.
        if (_basePet == null)
            return;

        // The old model's sound is stopped and the model destroyed before a new one is requested.
        if (heroModel != null)
        {
            ssr.Quality = -1;
            heroModel.StopPetWinSound();
            Destroy(heroModel.gameObject);
            heroModel = null;
        }

        vo = _basePet;

        // Expects at least two entries in each array. Quality 4 shows the orange effects, quality
        // 5 the QualityReadEffs, and any other quality leaves both off.
        for (int i = 0; i < 2; i++)
        {
            QualityOrangeEffs[i].gameObject.SetActive(false);
            QualityReadEffs[i].gameObject.SetActive(false);
            if (vo.quality == 4)
            {

                QualityOrangeEffs[i].gameObject.SetActive(true);
                QualityReadEffs[i].gameObject.SetActive(false);

            }
            else if (vo.quality == 5)
            {
                QualityOrangeEffs[i].gameObject.SetActive(false);
                QualityReadEffs[i].gameObject.SetActive(true);
            }
        }

        cardHero.BasePet = _basePet;
        cardImgBG.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", vo.urlPic);
        dloadHero();
        animCardReturn.Play("fx_卡牌旋转", 0, 0);
    }
    private void dloadHero()
    {
        // If Right is clicked twice quickly, the first load gets token 1 and the second gets token
        // 2; when the first callback arrives, loadToken is 2, so that model is destroyed.
        int token = ++loadToken;
        PersonModel.CreatePersonModel(vo.urlSwf+"_1", string.Empty, true, StandPoint.transform, m =>
        {
            if (token != loadToken)
            {
                if (m != null)
                    Destroy(m.gameObject);
                return;
            }
            complete(m);
        }, false);
    }
    void complete(PersonModel _heroModel)
    {
        heroModel = _heroModel;
        // A negative x mirrors the model horizontally at 80 times scale.
        heroModel.transform.localScale = new Vector3(-80,80,80);
        // Layer 5 is Unity's built-in UI layer; the same layer is then applied through the model's
        // hierarchy.
        heroModel.gameObject.layer = 5;
        heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);

        // CardHerpPanelAnimEvent.OnHeroGoStandEnd, fired at the end of this animation, calls
        // heroWin.
        goStandAnim.Play("cardGoStand", 0, 0);
        heroModel.SetAction("Run");
    }
    public void onVisible()
    {
        // When the panel is shown again, Run is re-issued after Idle, and the win lights are
        // cleared.
        if (heroModel != null) { 
            heroModel.SetAction("Idle");
            heroModel.SetAction("Run");
        }
        setStandEff(-1);
    }
    /// <summary>
    /// 左按鈕
    /// </summary>
    public void OnClickLeft()
    {
        if ((listPIDS == null) || (listPIDS.Count == 0))
            return;

        // Wraps from the first entry to the last: with 5 entries, 0 becomes 5 and is then
        // decremented to 4.
        if (currID <= 0)
            currID = listPIDS.Count ;

        setStandEff(-1);
        currID--;
        setVo();

    }

    public void OnClickRight()
    {
        if ((listPIDS == null) || (listPIDS.Count == 0))
            return;

        // Wraps from the last entry to the first: Count-1 becomes -1 and is then incremented to 0.
        if (currID >= listPIDS.Count - 1)
            currID = -1;

        setStandEff(-1);
        currID++;
        setVo();
    }

    /// <summary>
    /// An index of -1, or any index outside the array, hides every effect.
    /// </summary>
    private void setStandEff(int index)
    {
        for (int i = 0; i < StandLightEffs.Length; i++)
        {
            if (i == index)
                StandLightEffs[i].gameObject.SetActive(true);
            else
                StandLightEffs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 得獎
    /// </summary>
    public void heroWin()
    {
        if (heroModel == null)
            return;
        
        // The callback stays attached until the Win state reports completion.
        heroModel.AnimationComplete = aninComp;
        heroModel.SetAction("Win");
        heroModel.PlayPetWinSound();
        ssr.Quality = vo.quality; 

        // Quality 5 lights StandLightEffs[4]. If quality exceeds the array length, no light is
        // shown.
        setStandEff(vo.quality-1);
    }
    private void aninComp(PersonModel p , Animator a)
    {
        // Detaches itself once Win completes, so later animations do not call it.
        if(a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
        {
            p.AnimationComplete = null;
        }
    }

    #region 拖拉相關事件實作

    /// <summary>
    /// 開始拖拉觸發
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag that starts on a button is ignored, so pressing a button does not also turn the
        // page.
        if (eventData.pointerPress != null && eventData.pointerPress.GetComponent<Button>() != null)
        {
            candDraw = false;
            return;
        }
        candDraw = true;
        beginPos = Input.mousePosition;
    }

    /// <summary>
    /// 拖拉中
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (!candDraw)
        {
            return;
        }
        endPos = Input.mousePosition;
    }

    /// <summary>
    /// 拖拉結束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!candDraw)
        {
            return;
        }
        candDraw = false;
        endPos = Input.mousePosition;
        // Positive when the pointer moved left. For example, 300 to 250 gives 50, which is at
        // least 20, so the next hero is shown; moving right shows the previous one.
        dragX = beginPos.x - endPos.x;

        Debug.Log("OnDrag Input.mousePosition:" + dragXValueOnDrag + ",Mathf.Abs(dragX" + Mathf.Abs(dragX));

        if (Mathf.Abs(dragX) < dragXValueOnDrag)
        {
            return;
        }

        if (dragX > 0)
        {
            MasterAudio.PlaySound("Paging");
            OnClickRight();
        }
        else
        {
            MasterAudio.PlaySound("Paging");
            OnClickLeft();
        }
    }
    #endregion
    /// <summary>
    /// Releases the list and the static reference so nothing keeps this destroyed panel alive.
    /// </summary>
    private void OnDestroy()
    {
        if (listPIDS != null)
            listPIDS.Clear();
        listPIDS = null;

        heroModel = null;
        instances = null;
    }
}
