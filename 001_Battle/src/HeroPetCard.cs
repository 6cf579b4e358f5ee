/*
 * Shows one hero card from a static definition (basePet) and the player's optional owned record
 * (UserPet); set basePet, and UserPet when owned, before calling UpdateUI. UpdateUI first hides
 * the optional widgets, fills in the name, icon and quality outline colour, and then picks one of
 * three layouts: no owned record, owned at level 0 (still collecting cards), or owned at a
 * positive level (runes, stars and the card count for the next step). It then decides whether to
 * show the red-dot badge. SetGray tints the icon through a material copy kept for each card, and
 * OnClickCard reads the grey state to choose between a details tip and the onClickCard callback.
 */
using GM;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class HeroPetCard : MonoBehaviour
{

    /// <summary>
    /// Filled in order for each entry of UserPet.rune, so this array needs at least as many slots
    /// as the pet has rune entries.
    /// </summary>
    [SerializeField] RuneCell[] runeCells;
    /// <summary>
    /// Index 0 marks a pet with a position above 0; index 1 marks a level-0 pet that already holds
    /// enough cards.
    /// </summary>
    [SerializeField] Sprite[] statusIconSpr;
    [SerializeField] GameObject rune;
    [SerializeField] StarImageV2 starImage;
    [SerializeField] Image cardIcon;
    [SerializeField] Image statusIcon;
    [SerializeField] GameObject cardNumProgress;
    [SerializeField] UISliderController progress;
    [SerializeField] TextMeshProUGUI nameTxt;
    [SerializeField] TextMeshProUGUI progressTxt;
    [SerializeField] Outline outLine;
    [SerializeField] GameObject getSourceObj;
    [SerializeField] TextMeshProUGUI getSource;
    [SerializeField] QualityImage qualityImage;
    [SerializeField] Outline gotoOutline;
    [SerializeField] GameObject soldiers;

    [SerializeField]
    GameObject animationObj;
    [SerializeField]
    Image animationCardIcon;
    [SerializeField]
    TextMeshProUGUI animationNameTxt;
    [SerializeField]
    Outline animationOutLine;
    /// <summary>
    /// Passed on to each rune cell during UpdateUI, together with qualityIconSpr.
    /// </summary>
    [SerializeField]
    Sprite[] addSprites;
    [SerializeField]
    Sprite[] qualityIconSpr;

    User_pet userPet;
    Material cardIconMaterial;
    Material starIconMaterial;
    /// <summary>
    /// Holds the last state applied by SetGray, so a repeated call with the same value does
    /// nothing; OnClickCard also reads it.
    /// </summary>
    bool isGrey = false;
    /// <summary>
    /// Colour table indexed by basePet.quality, loaded on the first UpdateUI and kept for the
    /// card's lifetime.
    /// </summary>
    Color[] petColor;
    Color[]gotoOutlineColor;


    [SerializeField]
    private GameObject red;//小红点

    [HideInInspector]
    public Base_pet basePet;
    [HideInInspector]
    public Action<HeroPetCard> onClickCard;
    [HideInInspector]
    public int index;
    [HideInInspector]
    public RectTransform rectTransform;
    public User_pet UserPet
    {
        get { return userPet; }
        set { userPet = value; }
    }

    public void UpdateUI()
    {
        // Every optional widget starts hidden, so a reused card keeps nothing from its previous
        // pet and each branch below only turns on what it needs.
        rune.SetActive(false);
        statusIcon.gameObject.SetActive(false);
        cardNumProgress.SetActive(false);
        getSourceObj.SetActive(false);
        animationObj.SetActive(false);

        var name = basePet.name;
        nameTxt.text = name;
        animationNameTxt.text = name;

        var tex = LoadManager.GetBundleAsset<Sprite>("icon/hero", basePet.urlPic);
        cardIcon.sprite = tex;
        animationCardIcon.sprite = tex;

        if (petColor == null)
        {
            petColor = Func.getPetColor();
        }
        if(gotoOutlineColor==null)
        {
            gotoOutlineColor = Func.GotoPetColor();
        }

        // basePet.quality must be a valid index into the table; it colours the card outline, the
        // name outline and the animation outline alike.
        var currentColor = petColor[basePet.quality];
        outLine.effectColor = currentColor;
        nameTxt.outlineColor = currentColor;
        animationOutLine.effectColor = currentColor;

        // Only the two grey branches below set a real quality value here; the unlocked and
        // ready-to-unlock layouts keep -1.
        qualityImage.Quality = -1;
        if (userPet != null)
        {
            SetGray(false);
            cardNumProgress.SetActive(true);
            // A positive level takes the unlocked layout; a record at level 0 takes the
            // card-collecting layout in the else branch.
            if (userPet.lv > 0)
            {
                if (userPet.ismerc)
                {
                    if(!soldiers.gameObject.activeSelf)
                        soldiers.gameObject.SetActive(true);
                }
                else
                {
                    if(soldiers.gameObject.activeSelf)
                        soldiers.gameObject.SetActive(false);
                }
                rune.SetActive(true);
                if (starImage != null)
                {
                    starImage.Grow = UserPet.grow;
                }

                int upNeed = GetCurUpStarNeedNum();
                // The loop bound comes from the pet's rune array, not from runeCells, and each
                // cell gets the pet, index and sprites before its own UpdateUI.
                for (int i = 0, max = UserPet.rune.Length; i < max; i++)
                {
                    runeCells[i].userPet = userPet;
                    runeCells[i].quailtyIndex = userPet.BasePet.quality;
                    runeCells[i].index = i;
                    runeCells[i].addSprites = addSprites;
                    runeCells[i].qualityIconSpr = qualityIconSpr;
                    runeCells[i].UpdateUI();
                    // Keeps each cell's x and y and sets z to 0.
                    runeCells[i].transform.localPosition = new Vector3(runeCells[i].transform.localPosition.x, runeCells[i].transform.localPosition.y,0);
                }

                if (UserPet.upgrade > 0)
                {
                    // For example, upgrade 3 turns "Name" into "Name+3".
                    nameTxt.text = nameTxt.text + "+" + (userPet.upgrade > 0 ? userPet.upgrade.ToString() : string.Empty);
                }

                if (UserPet.position > 0)
                {
                    statusIcon.gameObject.SetActive(true);
                    statusIcon.sprite = statusIconSpr[0];
                }

                // For example, 30 cards against a need of 50 give 0.6 and "30/50"; 80 cards give
                // 1.6, clamped to a full bar. A need of 0 (no later step asks for cards) shows a
                // full bar and the bare card count.
                float value = upNeed == 0 ? 1 : (float)userPet.card / (float)upNeed;
                progress.fillAmount = value > 1 ? 1 : value;
                progressTxt.text = upNeed == 0 ? Func.Obj2StringNumber(userPet.card) : Func.Obj2StringNumber(userPet.card) + "/" + Func.Obj2StringNumber(upNeed);
            }
            else
            {
                if (soldiers.gameObject.activeSelf)
                    soldiers.gameObject.SetActive(false);
                // With enough cards to unlock, the card hides its progress bar and shows the
                // animation object with its "Star" child hidden. The fill values below are still
                // computed but stay hidden.
                if (userPet.card >= basePet.need)
                {
                    statusIcon.gameObject.SetActive(true);
                    statusIcon.sprite = statusIconSpr[1];
                    cardNumProgress.SetActive(false);
                    animationObj.SetActive(true);
                    var pos = animationObj.transform.Find("Star");
                    if (pos != null)
                        pos.gameObject.SetActive(false);
                }
                else
                {
                    if (starImage != null)
                    {
                        starImage.Star = 0;
                    }
                    SetGray(true);
                    SetSource();
                    qualityImage.Quality = basePet.quality;
                }
                float value = (float)userPet.card / (float)basePet.need;
                progress.fillAmount = value > 1 ? 1 : value;
                progressTxt.text = Func.Obj2StringNumber(userPet.card) + "/" + Func.Obj2StringNumber(basePet.need);
            }
        }
        else
        {
            // No owned record: grey card, empty progress bar against basePet.need, and the
            // get-source text when there is one.
            if (soldiers.gameObject.activeSelf)
                soldiers.gameObject.SetActive(false);
            if (starImage != null)
            {
                starImage.Star = 0;
            }
            SetGray(true);
            cardNumProgress.SetActive(true);
            SetSource();
            qualityImage.Quality = basePet.quality;

            progress.fillAmount = 0;
            progressTxt.text = "0" + "/" + Func.Obj2StringNumber(basePet.need);
        }

        // The badge is decided last, after the layout for the current record is in place.
        UpdateRedMessage();
    }

    private void SetSource()
    {
        // The literal "none" means no source text; getSourceObj was already hidden at the top of
        // UpdateUI.
        if (basePet.source != "none")
        {
            getSourceObj.SetActive(true);
            getSource.text = basePet.source;
        }
    }


    /// <summary>
    /// 小红点消息
    /// </summary>
    private void UpdateRedMessage()
    {
        // The checks below run in a fixed order, and each runs only while showRed is still false,
        // so the first match lights the badge. The order is: rise up, rune equip, god upgrade, gem
        // equip or gem level, hero experience, skill.
        bool showRed = false;

        if (UserPet != null)
        {
            // Pets at level 0, or with position 0, never show the badge.
            if (UserPet.lv == 0)
            {
                red.SetActive(false);
                return;
            }
            if (UserPet.position == 0)
            {
                red.SetActive(false);
                return;
            }

            //判断自身是否可以升阶,升级，发出红点信息
            if (DataPort.pet.IsPetCanRiseUp(UserPet))
            {
                red.SetActive(true);
                showRed = true;
            }
            if (!showRed)
            {
                //符文红点信息
                if (DataPort.pet.IsCanEquipRune(UserPet) && OpenFunc.IsOpen(BtnFuncCellType.y英雄符文))
                {
                    red.SetActive(true);
                    showRed = true;
                }

                //神灵红点消息
                bool openGod = OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵);
                if (!showRed && openGod)
                {
                    if (DataPort.pet.IsGodCanUpgrade(UserPet) || DataPort.pet.IsPetGodCanUpgrade(UserPet))
                    {
                        red.SetActive(true);
                        showRed = true;
                    }
                    else if (openGod && OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石))
                    {
                        if (DataPort.pet.IsPetCanEquipGem(UserPet) && OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石) && DataPort.redMessage.CheckForHeroGemRedMessage(UserPet))
                        {
                            showRed = true;
                            red.SetActive(true);
                        }
                        else if (DataPort.pet.IsPetGemUpLv(UserPet))
                        {
                            red.SetActive(true);
                            showRed = true;
                        }
                    }
                        
                }
            }
            

            //英雄升级红点信息
            if (!showRed && OpenFunc.IsOpen(BtnFuncCellType.y英雄升级))
            {
                //是否材料足够了
                red.SetActive(showRed = DataPort.pet.IsHeroCanAddExp(UserPet));
            }
            //技能红点消息
            if (!showRed)
            {
                if (DataPort.redMessage.CheckHeroSkillRedMessage(UserPet))
                {
                    red.SetActive(true);
                    showRed = true;
                }
            }

            //没有符合情况的红点呢消息，关掉红点
            if (!showRed)
            {
                red.SetActive(false);
                return;
            }
        }
        else
        {
            red.SetActive(false);
        }
    }

    /// <summary>
    /// 宝石属性匹配符文属性
    /// </summary>
    public bool CanEquipRuneIndex(int type)
    {
        // No owned record, or a level below 1, returns false. Otherwise the result is true when
        // any rune cell's colour index equals type.
        if (UserPet == null) return  false;
        if (UserPet.lv < 1) return false; 

        int cnt = runeCells.Length;
        for (int i = 0; i < cnt; i++)
        {
            if (runeCells[i].GetColorIndex() == type)
            {
                return true;
            }
        }

        return false;   
    }

    /// <summary>
    /// Finds the first grow step after userPet.grow whose material string contains "pf" and returns
    /// the number after ':' in that entry. Example: grow 2, step 3 has no "pf", step 4 has material
    /// "gold:100,pf_12:30", which returns 30. When step grow+1 is missing it returns 0; a
    /// non-numeric count makes int.Parse throw.
    /// </summary>
    int GetCurUpStarNeedNum()
    {
        // Offset from the pet's current grow value; it starts at the next step.
        int grow_next = 1;
        Base_grow grow = DataPort.pet.ListBaseGrow.Find((d) =>
        {
            return d.grow == userPet.grow + grow_next;
        }
            );
        if (grow != null)
        {
            // If no later step holds "pf", the search stops at the first missing step and returns 0.
            while (!grow.material.Contains("pf"))
            {
                grow_next += 1;
                grow = DataPort.pet.ListBaseGrow.Find((d) =>{
                    return d.grow == userPet.grow + grow_next;
                    });
                if (grow == null) return 0;
            }
            string[] needs = grow.material.ToArray(',', true);
            if (grow.material.Contains("pf"))
            {
                for (int i = 0; i < needs.Length; i++)
                {
                    string str = needs[i];
                    if (str.Contains("pf"))
                    {
                        string[] arr = str.ToArray(':', true);
                        return int.Parse(arr[1]);
                    }
                }
            }
        }
        return 0;

    }
    /// <summary>
    /// Because isGrey starts false, a first call with false returns here, and the icon keeps its
    /// default material until the card is first greyed.
    /// </summary>
    void SetGray(bool _grey)
    {
        if (isGrey == _grey)
        {
            return;
        }
       
        if (cardIconMaterial == null)
        {
            // The grey material from GrayImage.GetGray is instantiated once per card, so the
            // colour changes below reach only this card's icon.
            var tempMaterial = GrayImage.GetGray(cardIcon);
            cardIconMaterial = UnityEngine.Object.Instantiate(tempMaterial);
            cardIcon.material = cardIconMaterial;
        }

        if (_grey)
        {
            // Grey means a black tint that keeps the current alpha, with the quality outline
            // turned off; the else branch restores a white tint and the outline.
            cardIconMaterial.color = new Color(0, 0, 0, cardIcon.material.color.a);
            outLine.enabled = false;  
        }
        else
        {
            cardIconMaterial.color = new Color(1, 1, 1, cardIcon.material.color.a);
            outLine.enabled = true;
           
        }
        isGrey = _grey;
    }

    public void OnClickCard()
    {
        // CheckSource is evaluated first, on every click, whatever UserPet is. An unowned card
        // whose source list contains 10 shows system tip 206 before the grey check can open the
        // details tip.
        if (CheckSource(basePet.sourceJump)&&UserPet == null)
        {
            DataPort.tip.ViewSys(Language.Get(206));
            return;
        }
        if (isGrey)
        {
            DataPort.tip.ViewData(basePet);
            return;
        }
        if (onClickCard != null)
        {
            onClickCard(this);
        }
    }


    /// <summary>
    /// Splits the comma-separated codes and returns true as soon as one parses to 10; int.Parse
    /// throws on a non-numeric entry.
    /// </summary>
    private bool CheckSource(string sourceJumpIndex) {
        var list = sourceJumpIndex.ToArray(',');
        for (int i = 0; i < list.Length; i++)
        {
            var arr = int.Parse(list[i]);
            if (arr == 10)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Walks the comma-separated codes in order and opens the screen for the first code whose
    /// conditions hold, returning true. Codes 7, 8 and 9 move on to the next code when their
    /// feature is unavailable, and code 9 shows a tip first. Unknown codes are skipped, and false
    /// is returned when nothing matched.
    /// </summary>
    private bool SourceJump(string sourceJumpIndex)
    {
        var list = sourceJumpIndex.ToArray(',');
        for (int i = 0; i < list.Length; i++)
        {
            var arr = int.Parse(list[i]);
            switch (arr)
            {
                case 1:
                    MainController.OpenUI("FirstRecharge");
                    return true;
                case 2:
                    MainController.OpenUI("Activity", null, Activity.Type_SighWeek);
                    return true;
                case 3:
                    MainController.OpenUI("ChouCardV2");
                    return true;
                case 4:
                case 5:
                case 6:
                    // Codes 4 to 6 open the get-way tip for this pet's card item, keyed
                    // "pf_<id>:0".
                    DataPort.tip.ViewGetWayTo("pf_"+basePet.id+":0");
                    return true;
                case 7:
                    if (DataPort.seven.IsOpenActivityCrazy())
                    {
                        MainController.OpenUI("ActivityCrazy");
                        return true;
                    }
                    continue;
                case 8:
                    // Code 8 needs an account created within newActivDays, a non-empty activity
                    // list and a Picture activity in that list.
                    if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays) continue;
                    if (DataPort.activity.baseActivList.Count == 0) continue;
                    Base_activity activ = DataPort.activity.baseActivList.Find((p) => { return p.id == (int)ActivityType.Picture; });
                    if (activ == null) continue;
                    MainController.OpenUI("Activity", null, Activity.Type_Picture);
                    return true;
                case 9:
                    if (!OpenFunc.IsOpen(BtnFuncCellType.g公会商店)) {
                        DataPort.tip.ViewSys(Language.Get(9));
                    } else {

                        MainController.OpenUI("Exchange", null, new ExchangeOpenVO(Exchange.TYPE_Guild,true, string.Empty));
                        return true;
                    }
                    continue;

            }
        }
        return false;
    }

    /// <summary>
    /// Drops cached references and the click callback when the card is destroyed.
    /// </summary>
    void OnDestroy(){
        cardIconMaterial = null;
        starIconMaterial = null;
        petColor = null;

        onClickCard = null;
        rectTransform = null;
    }
}
