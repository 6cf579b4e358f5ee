/*
 * Runs the equip-pet draw panel. Start reads the single-draw and ten-draw costs and purchase IDs
 * from base config, and a once-a-second timer shows either the single-draw countdown or its free
 * state. A click checks the free timer or the held count, then either calls Box.getPetEquip or
 * offers a purchase. The API reply hides the panel and plays the box animation, and its completion
 * or skip opens the awards screen. On the awards screen, Back restores the panel and Again repeats
 * the same click path, so costs are checked again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class CardEquipPetController : MonoBehaviour
{
    [SerializeField]
    private Text txt_num_one;

    [SerializeField]
    private Text txt_num_ten;

    [SerializeField]
    private GameObject obj_time_one;
    [SerializeField]
    private GameObject obj_time_one_free;

    [SerializeField]
    private Text txt_time_one;

    [SerializeField]
    private GameObject obj_container;

    private int oneCostID;
    private int tenCostID;
    private int oneCost;
    private int tenCost;

    public void Start()
    {
        // Config values have the form "<prefix>_<id>:<cost>"; for example "x_5:10" gives ID 5 and
        // cost 10.
        string[] one = StringExtensions.ToArray(DataPort.BaseInit.pet_equip_one, ':');
        string[] ten = StringExtensions.ToArray(DataPort.BaseInit.pet_equip_ten, ':');

        oneCostID = int.Parse(StringExtensions.ToArray(one[0], '_')[1]);
        tenCostID = int.Parse(StringExtensions.ToArray(ten[0], '_')[1]);

        oneCost = int.Parse(one[1]);
        tenCost = int.Parse(ten[1]);

        txt_num_one.text = oneCost.ToString();
        txt_num_ten.text = tenCost.ToString();
    }
    public void OnEnable()
    {
        // Runs at once and then every second while the panel is enabled; OnDisable cancels it.
        InvokeRepeating("SetFreeText", 0, 1);
    }

    public void OnDisable()
    {
        CancelInvoke("SetFreeText");
    }

    private void SetFreeText()
    {
        User_box uB = DataPort.box.userBoxData;
        if (uB == null) return;
        // A remaining time of zero or less means the single draw is free.
        if (uB.pete_et <= 0)
        {
            obj_time_one.SetActive(false);
            obj_time_one_free.SetActive(true);
        }
        else
        {
            obj_time_one.SetActive(true);
            obj_time_one_free.SetActive(false);
            txt_time_one.text = Func.dateFormat("xx:xx:xx", DataPort.box.userBoxData.pete_et);
        }
    }

    #region Callback
    private void OnClickAwardsAgain(CardEquipPetAwardsVo obj)
    {
        switch (obj.type)
        {
            case CardEquipPetType.CARD_ONE:
                OnClickOneBtn();
                break;
            case CardEquipPetType.CARD_TEN:
                OnClickTenBtn();
                break;
        }
    }

    private void OnClickAwardsBack()
    {
        obj_container.SetActive(true);
        CloseAwardsUI();
        DataPort.redMessage.UpdateMessageByName("card/equippet");
        DataPort.redMessage.UpdateMessageByName("card");
    }
    #endregion

    #region For Click
    public void OnClickOneBtn()
    {

        // The single draw skips the item check once the free timer has run out.
        if (DataPort.box.userBoxData.pete_et <= 0)
        {
            CallForApi(CardEquipPetType.CARD_ONE);
        }
        else
        {
            // When the draw is not free it needs at least oneCost of the configured item; with
            // fewer, a purchase prompt opens instead.
            int haveNum = DataPort.item.GetUserHasNum(DataPort.BaseInit.pet_equip_one);
            if (haveNum >= oneCost)
            {
                CallForApi(CardEquipPetType.CARD_ONE);
            }
            else
            {
                BuyCardTime(CardEquipPetType.CARD_ONE);
            }
        }

    }

    /// <summary>
    /// The ten draw has no free path and always needs tenCost of its item.
    /// </summary>
    public void OnClickTenBtn()
    {
        int haveNum = DataPort.item.GetUserHasNum(DataPort.BaseInit.pet_equip_ten);
        if (haveNum < tenCost)
        {
            BuyCardTime(CardEquipPetType.CARD_TEN);
        }
        else
        {
            CallForApi(CardEquipPetType.CARD_TEN);

        }
    }

    #endregion

    private void CloseAwardsUI()
    {
        if (equipPetAwards != null)
        {
            equipPetAwards.CancelPlayTen();
            equipPetAwards.gameObject.SetActive(false);
        }
    }

    public void CallForApi(CardEquipPetType type = CardEquipPetType.CARD_ONE)
    {
        // Nothing is sent unless DataPort.timeDelay reports the "CardEquipPet"/"Call" delay with
        // argument 2 as complete.
        if (!DataPort.timeDelay.IsTimeDelayComplete("CardEquipPet", "Call", 2))
        {
            return;
        }
        JsonData data = new JsonData();
        data["type"] = (int)type;
        // On reply the handler refreshes the top bar and reads "awards" as the award string and
        // "user_equippet" as the equippet list; either may be absent, and then it stays empty. It
        // shows "awards_extra" in a separate list, then hides the panel and starts the box
        // animation with the draw type that was sent.
        SocketController.api("Box.getPetEquip", data, delegate (JsonData result)
        {
            if (MainTop.instances)
            {
                MainTop.instances.upDataUI();
            }
            string items = string.Empty;
            //Awards
            if (result.Keys.Contains("awards"))
            {
                items = result["awards"].ToString();
            }

            if (result.Keys.Contains("awards_extra"))
            {
                DataPort.tip.ViewAwardList((string)result["awards_extra"]);
            }

            List<User_equippet> list_equippets = new List<User_equippet>();
            if (result.Keys.Contains("user_equippet"))
            {
                list_equippets = DataPort.equippet.GetListEquippetsFromJsonData(result["user_equippet"]);
            }
            CardEquipPetType cptype = type;
            obj_container.SetActive(false);
            AnimationPlay(items, type, list_equippets);
            DataPort.redMessage.UpdateMessageByName("card/equippet");

        }, true);
    }

    private void BuyCardTime(CardEquipPetType type)
    {
        // Stays 0 for any type other than the two handled.
        int buyID = 0;
        switch (type)
        {
            case CardEquipPetType.CARD_ONE:
                buyID = oneCostID;
                break;
            case CardEquipPetType.CARD_TEN:
                buyID = tenCostID;
                break;
        }

        // The purchase runs only after the player confirms the dialog.
        DataPort.tip.ViewAnswerGo(Language.Get(227), Language.Get(4), delegate ()
        {
            DataPort.box.ClickBuyPump(buyID);
        });

    }


    private CardEquipPetSellOff equipPetAnim;
    [SerializeField]
    private GameObject pref_equipPetAnim;
    private CardEquipPetAwardsController equipPetAwards;
    [SerializeField]
    private GameObject pref_equipPetAwards;
    private void AnimationPlay(string items, CardEquipPetType type, List<User_equippet> listEquippets)
    {
        // Hides an awards screen that is still open and stops its reveal before the next draw
        // animates.
        CloseAwardsUI();
        if (equipPetAnim == null)
        {
            equipPetAnim = Instantiate(pref_equipPetAnim).GetComponent<CardEquipPetSellOff>();
            equipPetAnim.transform.SetParent(UIController.instance.canvasFront.transform, false);
            // Skip uses the same handler as normal completion, so both routes open the awards
            // screen; on skip the vo carries IsSkip = true, and the cells then appear without
            // reveals.
            equipPetAnim.OnSkip = OnAnimationComplete;
        }
        equipPetAnim.gameObject.SetActive(true);
        equipPetAnim.Play(new CardEquipPetSellOffVo() { type = type, awards = items, listEquippets = listEquippets }, OnAnimationComplete);
    }

    /// <summary>
    /// Passes the box animation's vo to the awards screen, creating that screen only once and
    /// wiring its Back and Again callbacks.
    /// </summary>
    private void OnAnimationComplete(CardEquipPetSellOffVo vo)
    {
        equipPetAnim.gameObject.SetActive(false);
        if (equipPetAwards == null)
        {
            equipPetAwards = Instantiate(pref_equipPetAwards).GetComponent<CardEquipPetAwardsController>();
            equipPetAwards.transform.SetParent(UIController.instance.canvasFront.transform, false);
            equipPetAwards.OnClickBack = OnClickAwardsBack;
            equipPetAwards.OnClickAgain = OnClickAwardsAgain;
        }
        equipPetAwards.gameObject.SetActive(true);
        equipPetAwards.Data = new CardEquipPetAwardsVo() { type = vo.type, Awards = vo.awards, listEquippet = vo.listEquippets, IsSkip = vo.IsSkip };
    }

    /// <summary>
    /// Both screens are parented to the front canvas rather than to this object, so they are
    /// destroyed here explicitly.
    /// </summary>
    public void OnDestroy()
    {
        if (equipPetAnim != null)
        {
            Destroy(equipPetAnim.gameObject);
        }
        if (equipPetAwards != null)
        {
            Destroy(equipPetAwards.gameObject);
        }

    }

}
