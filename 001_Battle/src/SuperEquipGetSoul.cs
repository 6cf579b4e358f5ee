/*
 * Panel for buying back stored soul. SetData reads the VIP rows for the player's current and next
 * soulSP tier and fills the info text, the stored amount with its capacity, and the price.
 * OnClickGet sends the buyback request, then rebuilds the panel and refreshes the artifact red-dot
 * messages. Closing refreshes the SuperEquipSoul display before the panel hides.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;

public class SuperEquipGetSoul : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtInfo;
    [SerializeField]
    TextMeshProUGUI txtSoul;
    [SerializeField]
    TextMeshProUGUI txtGetPrice;

    [SerializeField]
    Button btnGetPrice;

    [SerializeField]
    SuperEquipSoul superEquipSoul;

    Base_vip baseVip;
    Base_vip nextBaseVip;

    public SuperEquipGetSoul() { }

    public void SetData()
    {
        gameObject.SetActive(true);

        baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        // The next VIP row with a higher soulSP tier. Null means the player is at the top tier, so
        // text 10024 is used instead of 10025.
        nextBaseVip = DataPort.vip.SelectFirstBaseSoulSP(baseVip.soulSP);

        string nextInfo = string.Empty;
        if (nextBaseVip != null)        // 不是最高级的
        {
            nextInfo = Language.Get(10025, new string[] { (DataPort.BaseInit.gainSoulSpeed / 60).ToString(),
                                                       baseVip.soulSP.ToString(),
                                                       nextBaseVip.lv.ToString(),
                                                       nextBaseVip.soulSP.ToString(),
                                                       baseVip.soulSP.ToString()
            });
        }
        else                        // 已经最高级了
        {
            nextInfo = Language.Get(10024, new string[] { (DataPort.BaseInit.gainSoulSpeed / 60).ToString(),
                                                       baseVip.soulSP.ToString()
            });
        }

        txtInfo.text = nextInfo;
        // Capacity is shown as twice the VIP row's soulMax.
        txtSoul.text = Language.Get(10023, new string[] { Func.Obj2StringNumber(DataPort.user.data.saveSoul), Func.Obj2StringNumber(baseVip.soulMax*2) });
        // Example: 50 stored soul costs 50/24+1 = 3. With nothing stored the price reads 1, but
        // the button is greyed.
        txtGetPrice.text = Func.Obj2StringNumber((DataPort.user.data.saveSoul / 24) + 1);      // 水晶价格+1，不然即时获得，只能获得0

        Func.SetGrey(btnGetPrice.gameObject, DataPort.user.data.saveSoul <= 0);
    }

    public void OnClickVip()
    {
        MainController.OpenUI("VIP", null, null, false, false, null);
        OnClickCloseUI();
    }

    public void OnClickGet()
    {
        // Matches the greyed button: no request is sent when nothing is stored.
        if (DataPort.user.data.saveSoul <= 0)
            return;

        JsonData param = new JsonData();
        SocketController.api("Artifact.buyback_soul", param, delegate (JsonData data)
        {
            DataPort.tip.ViewSys(Language.Get(10022));
            SetData();
            DataPort.redMessage.UpdateMessageByName("artifact/input");
            DataPort.redMessage.UpdateMessageByName("artifact");
        }, true);
    }

    public void OnClickCloseUI()
    {
        superEquipSoul.UpdateUserSoul();

        gameObject.SetActive(false);
    }
}
