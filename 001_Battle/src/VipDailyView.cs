/*
 * Builds the daily VIP reward panel. It clears old rows and creates two VipDailyCellView rows for
 * consecutive levels from base_vip_power. When a row's receive button is clicked, it asks the
 * server for today's prize and then refreshes that row.
 */
using DB;
using LitJson;
using M;
using UnityEngine;
using UnityEngine.UI;



public class VipDailyView : MonoBehaviour
{

    [SerializeField]
    Transform cellParent;
    [SerializeField]
    Transform cell;
    public void ShowDailyView()
    {
        gameObject.SetActive(true);
        foreach (Transform item in cellParent)
        {
            Destroy(item.gameObject);
        }
        // Rows show the current level and the next one; when the player is at or above VipLvMax,
        // the levels are fixed at 11 and 12.
        for (int i = 0; i < 2; i++)
        {
            int vipLv = DataPort.vip.VipLv() + i;
            if (DataPort.vip.VipLv() >= DataPort.vip.VipLvMax)
            {
                vipLv = 11 + i;
            }
            Base_vip_power basePower = DBManager.I.DBH.SelectFirstDB<Base_vip_power>(
                                       "base_vip_power", "lv=" + vipLv, string.Empty);
            Transform item = Instantiate(cell);
            item.SetParent(cellParent);
            item.localScale = Vector3.one;
            item.localPosition = Vector3.zero;
            item.GetComponent<VipDailyCellView>().ShowCell(vipLv, basePower.award2, ReceiveButton);
        }
    }

    /// <summary>
    /// Does nothing once today's prize is taken. The callback redraws the button from dailyGet as
    /// it stands when the reply arrives.
    /// </summary>
    private void ReceiveButton(VipDailyCellView cell)
    {

        if (DataPort.vip.userVipPower.dailyGet)
        {
            return;
        }
        SocketController.api("Vip.GetTodayPrizse", null, (obj) =>
        {
            if (obj.Keys.Contains("addWards"))
            {
                string awards = obj["addWards"].ToString();
            }
            cell.ShowReceiveButton(DataPort.vip.userVipPower.dailyGet);
        });
    }

}
