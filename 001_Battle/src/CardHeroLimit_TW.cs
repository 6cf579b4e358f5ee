/*
 * Shows one hero card from a list of pet ids, with its portrait, quality effects and a model
 * loaded onto a stand, and lets the player page through the list with arrow buttons or a
 * horizontal swipe. The ids come from putIDs, which falls back to the base_cardShow table when no
 * ids are given. setUI picks a random start and updataUI renders the entry at currID. Model
 * loading is asynchronous, so complete swaps in the model when it arrives. heroWin plays the win
 * action and lights the stand effect for the card's quality.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardHeroLimit_TW : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler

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
    private List<string> listPIDS;
    private int currID;
    [SerializeField] 
    private GameObject[] QualityReadEffs;
    [SerializeField]  
    private GameObject[] QualityOrangeEffs;
    /// <summary>
    /// Stays true until Start has run, so putIDs called before then only stores the ids and leaves
    /// the first render to Start.
    /// </summary>
    private bool isAwake = true;
    void Awake()
    {
        // Each Awake overwrites the static reference, so with two live copies the later one wins;
        // OnDestroy clears it.
        instances = this;
    }
	void Start	() {
        cardHero.GetComponent<FollowObjDrag>().enabled = false;
        setUI();
        isAwake = false;

        if (btnJump != null)
        {
            // The jump button is shown only while DataPort.box.InBoxLimitShop is true.
            btnJump.gameObject.SetActive(DataPort.box.InBoxLimitShop);
        }
    }

    internal void putIDs(string ids)
    {
        if (listPIDS == null)
        {
            listPIDS = new List<string>();
        }
        // Ids are appended, not replaced, so calling putIDs twice keeps the earlier ids and can
        // add duplicates.
        var arr = ids.ToArray(',', true, true);
        for (int i = 0; i < arr.Length; i++)
        {
            listPIDS.Add(arr[i]);
        }
        // The table fallback runs only when the combined list is still empty, for example when ids
        // is empty on the first call.
        if (listPIDS.Count == 0)
        {
            var _vos = DB.DBManager.I.DBH.SelectDB<Base_cardShow>("base_cardShow", "1");
            if (_vos != null)
            {
                for (int i = 0; i < _vos.Count; i++)
                {
                    listPIDS.Add(_vos[i].pid.ToString());
                }
            }
        }
        if (isAwake)
        {
            return;
        }
        setUI();
    }
    private void setUI()
    {
        if (listPIDS == null || listPIDS.Count == 0)
        {
            return;
        }
        // Random.Range with ints excludes its upper bound, so the start index runs from 0 to
        // Count-2: with 4 ids it is 0, 1 or 2, and with a single id Range(0, 0) gives 0.
        currID = Random.Range(0, listPIDS.Count - 1);
        // Clears the quality badge and every stand light before the new card shows; heroWin turns
        // them back on.
        ssr.Quality = -1;
        setStandEff(-1);
        updataUI();
    }
    void OnDisable()
    {
        if (heroModel != null)
        {
            heroModel.StopPetWinSound();
        }
        ssr.Quality = -1;
    }
    private void updataUI()
    {
        if (listPIDS == null || listPIDS.Count == 0)
        {
            return;
        }
        Debug.Log("cardID" + currID);
        // Entries must be numeric pet ids because int.Parse throws otherwise; when no base pet
        // matches, the method returns and the previous card stays on screen.
        Base_pet _vo = DataPort.pet.SelectFirstBase(int.Parse(listPIDS[currID]));
        if (_vo == null)
        {
            return;
        }
        // The old model is stopped and destroyed before the new one loads, so only the incoming
        // model ends up under StandPoint.
        if (heroModel != null)
        {
            ssr.Quality = -1;
            heroModel.StopPetWinSound();
            Destroy(heroModel.gameObject);
            heroModel = null;
        }
        vo = _vo;
        // Both effect arrays need at least two entries. Quality 4 shows only the orange pair,
        // quality 5 shows only the other pair, and any other quality shows neither.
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
        // Restarts the card-flip animation from time 0 on layer 0 each time a card is shown.
        animCardReturn.PlayInFixedTime("fx_卡牌旋转", 0, 0f);
    }
    private void dloadHero()
    {
        // Loads the model named by urlSwf plus "_1" under StandPoint and calls complete when it is
        // ready.
        PersonModel.CreatePersonModel(vo.urlSwf + "_1", string.Empty, true, StandPoint.transform, complete);
    }
    private void complete(PersonModel _heroModel)
    {
        // An earlier load can still finish after a newer one, so a different model already held is
        // stopped and destroyed to keep only one.
        if (heroModel != null && heroModel != _heroModel)
        {
            heroModel.StopPetWinSound();
            Destroy(heroModel.gameObject);
        }
        heroModel = _heroModel;
        // The negative x scale mirrors the model horizontally at 80 times size; layer 5 is Unity's
        // built-in UI layer, applied to every child.
        heroModel.transform.localScale = new Vector3(-80, 80, 80);
        heroModel.gameObject.layer = 5;
        heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
        // Toggling the object off and on restarts it before the stand animation is replayed from
        // the start.
        goStandAnim.gameObject.SetActive(false);
        goStandAnim.gameObject.SetActive(true);
        goStandAnim.PlayInFixedTime("cardGoStand", 0, 0f);
        heroModel.SetAction("Run");
    }
    public void onVisible()
    {
        if (heroModel != null)
        {
            // Sets Idle and then Run, so Run is requested again even if the model was already
            // running.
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
        // Wraps to the last entry: with 5 ids and currID 0, currID becomes 5 and then 4 after the
        // decrement.
        if (currID <= 0)
        {
            currID = listPIDS.Count;
        }
        setStandEff(-1);
        currID--;
        updataUI();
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
        // Wraps to the first entry: with 5 ids and currID 4, currID becomes -1 and then 0.
        if (currID >= listPIDS.Count - 1)
        {
            currID = -1;
        }
        setStandEff(-1);
        currID++;
        updataUI();
    }

    /// <summary>
    /// Turns on only the effect at index and hides the rest; -1 hides them all.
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
        // The completion callback stays attached only until it sees the Win state on layer 0.
        heroModel.AnimationComplete = aninComp;
        heroModel.SetAction("Win");
        heroModel.PlayPetWinSound();
        ssr.Quality = vo.quality;
        // Lights the stand effect one below the quality, for example StandLightEffs[4] for quality
        // 5.
        setStandEff(vo.quality - 1);
    }
    private void aninComp(PersonModel p, Animator a)
    {
        if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
        {
            p.AnimationComplete = null;
        }
    }
    private Vector3 beginPos;
    private Vector3 endPos;
    private float dragX;
    /// <summary>
    /// Minimum horizontal swipe distance, in screen pixels, that counts as a page turn.
    /// </summary>
    private float dragXValueOnDrag = 20f;
    private bool candDraw = false;
    public static CardHeroLimit_TW instances;
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag that began on a Button is ignored, so pressing an arrow and sliding off does not
        // also page.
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
        // Positive dragX means the pointer moved left. Begin x 300 and end x 250 give 50, which
        // passes the 20 threshold and pages right; a 10-pixel move does nothing.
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
        // Clearing the static reference keeps other code from reaching the destroyed component
        // through instances.
        listPIDS = null;        
        heroModel = null;
        instances = null;
    }
}
