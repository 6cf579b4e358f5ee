/*
 * Shows one hero card from the base_cardShow table, with its portrait, quality effects and a model
 * loaded onto a stand, and pages through the table with arrow buttons or a horizontal swipe. Awake
 * loads the table and picks a random start, and Start renders that entry through setVo. Each page
 * turn moves currID with wrap-around and calls setVo again. Every model load carries a sequence
 * number, so only the latest request's model is kept. heroWin plays the win action and lights the
 * stand effect for the card's quality.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardHeroNormal_TW : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler

{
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
    private Button btnJump;
    [SerializeField]
    private QualityImage ssr;
    [SerializeField]
    private GameObject[] StandLightEffs;
    private Base_pet vo = null;
    private PersonModel heroModel;
    /// <summary>
    /// Counts model loads; the load callback compares against it to tell whether a newer load has
    /// started since.
    /// </summary>
    private int loadSeq;
    private List<Base_cardShow> listPIDS;
    private int currID;
    [SerializeField] private GameObject[] QualityReadEffs;
    [SerializeField] private GameObject[] QualityOrangeEffs;
    void Awake()
    {
        instances = this;
        listPIDS = DB.DBManager.I.DBH.SelectDB<Base_cardShow>("base_cardShow", "1");
        // int Random.Range excludes its upper bound, so the start index runs from 0 to Count-2;
        // with 6 rows it is 0 to 4.
        currID = Random.Range(0, listPIDS.Count - 1);
        ssr.Quality = -1;
        setStandEff(-1);

    }
	void Start	() {
        cardHero.GetComponent<FollowObjDrag>().enabled = false;
        setVo();

        // The jump button is shown only while DataPort.box.InBoxLimitShop is true.
        if (btnJump != null)
        {
            btnJump.gameObject.SetActive(DataPort.box.InBoxLimitShop);
        }
    }
    void OnDisable()
    {
        if (heroModel != null)
        {
            heroModel.StopPetWinSound();
        }
        ssr.Quality = -1;
    }
    private void setVo()
    {
        if (listPIDS == null || listPIDS.Count == 0)
        {
            return;
        }
        Debug.Log("cardID" + currID);
        // When the row's pid has no base pet, the method returns before changing anything, so the
        // previous card and model remain.
        Base_pet _vo = DataPort.pet.SelectFirstBase(listPIDS[currID].pid);
        if (_vo == null)
        {
            return;
        }
        // Destroys the current model before requesting the next one, so the stand stays empty
        // until the load callback arrives.
        if (heroModel != null)
        {
            ssr.Quality = -1;
            heroModel.StopPetWinSound();
            Destroy(heroModel.gameObject);
            heroModel = null;
        }
        vo = _vo;
        // Quality 4 shows only the orange effects, quality 5 only the other set, and other
        // qualities neither; both arrays need two entries.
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
        cardHero.BasePet = vo;
        cardImgBG.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", vo.urlPic);
        dloadHero();
        animCardReturn.Play("fx_卡牌旋转", 0, 0f);
    }
    private void dloadHero()
    {
        // Example: pressing right twice quickly starts loads 1 and 2. When load 1 finishes,
        // loadSeq is already 2, so its model is destroyed and only load 2 reaches complete.
        int seq = ++loadSeq;
        PersonModel.CreatePersonModel(vo.urlSwf + "_1", string.Empty, true, StandPoint.transform, m =>
        {
            if (seq != loadSeq)
            {
                if (m != null)
                {
                    Destroy(m.gameObject);
                }
                return;
            }
            complete(m);
        });
    }
    private void complete(PersonModel _heroModel)
    {
        heroModel = _heroModel;
        heroModel.transform.localScale = new Vector3(-80, 80, 80);
        heroModel.gameObject.layer = 5;
        heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
        // Reactivates the stand object and replays its animation from the start for the new model.
        goStandAnim.gameObject.SetActive(true);
        goStandAnim.Play("cardGoStand", 0, 0f);
        heroModel.SetAction("Run");
    }
    public void onVisible()
    {
        if (heroModel != null)
        {
            heroModel.SetAction("Idle");
            heroModel.SetAction("Run");
        }
        setStandEff(-1);
    }

    public void OnClickLeft()
    {
        if (listPIDS == null)
        {
            return;
        }
        if (listPIDS.Count == 0)
        {
            return;
        }
        // Wraps backwards: with 6 rows and currID 0, currID is set to 6 and decremented to 5.
        if (currID <= 0)
        {
            currID = listPIDS.Count;
        }
        setStandEff(-1);
        currID--;
        setVo();
    }
    public void OnClickRight()
    {
        if (listPIDS == null)
        {
            return;
        }
        if (listPIDS.Count == 0)
        {
            return;
        }
        // Wraps forwards: at the last row currID becomes -1 and then 0.
        if (currID >= listPIDS.Count - 1)
        {
            currID = -1;
        }
        setStandEff(-1);
        currID++;
        setVo();
    }

    /// <summary>
    /// Shows only the stand effect at index; -1 hides them all.
    /// </summary>
    private void setStandEff(int index)
    {
        for (int i = 0; i < StandLightEffs.Length; i++)
        {
            if (i == index)
            {
                StandLightEffs[i].gameObject.SetActive(true);
            }
            else
            {
                StandLightEffs[i].gameObject.SetActive(false);
            }
        }
    }
    public void heroWin()
    {
        if (heroModel == null)
        {
            return;
        }
        heroModel.AnimationComplete = aninComp;
        heroModel.SetAction("Win");
        heroModel.PlayPetWinSound();
        ssr.Quality = vo.quality;
        // Quality q lights StandLightEffs[q-1], so quality 4 lights the fourth entry.
        setStandEff(vo.quality - 1);
    }
    private void aninComp(PersonModel p, Animator a)
    {
        // Detaches the callback once layer 0 has reached the Win state.
        if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
        {
            p.AnimationComplete = null;
        }
    }
    private Vector3 beginPos;
    private Vector3 endPos;
    private float dragX;
    private float dragXValueOnDrag = 20f;
    private bool candDraw = false;
    public static CardHeroNormal_TW instances;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.pointerPress != null)
        {
            if (eventData.pointerPress.GetComponent<Button>() != null)
            {
                candDraw = false;
                return;
            }
        }
        candDraw = true;
        beginPos = Input.mousePosition;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!candDraw)
        {
            return;
        }
        endPos = Input.mousePosition;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!candDraw)
        {
            return;
        }
        candDraw = false;
        endPos = Input.mousePosition;
        // Positive dragX is a leftward swipe and shows the next card; a move under 20 pixels in
        // either direction is ignored.
        dragX = beginPos.x - endPos.x;
        Debug.Log("OnDrag Input.mousePosition:" + dragXValueOnDrag + ",Mathf.Abs(dragX" + Mathf.Abs(dragX));
        if (Mathf.Abs(dragX) < dragXValueOnDrag)
        {
            return;
        }
        else
        {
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
    }
    void OnDestroy()
    {
        if (listPIDS != null)
        {
            listPIDS.Clear();
        }
        listPIDS = null;        
        heroModel = null;
        // Clears the static reference so it does not point at a destroyed component.
        instances = null;
    }
}
