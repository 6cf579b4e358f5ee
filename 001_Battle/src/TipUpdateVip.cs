/*
 * Fills a VIP tip from the current user's VIP level. Start reads the matching base_vip_power row
 * and writes the level heading and the power text, one line per entry, into the UI. Each button
 * closes the tip by destroying its GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TipUpdateVip : MonoBehaviour
{
    [SerializeField]
    Text vipLvText;
    [SerializeField]
    Text vipInfoText;
    [SerializeField]
    GameObject content;

    [HideInInspector]
    public int lastVipLv = 0;
    // Use this for initialization
    void Start()
    {
        // Selects the row whose lv equals the user's VIP level.
        var vipPower = DB.DBManager.I.DBH.SelectFirstDB<Base_vip_power>("base_vip_power",
            "lv=" + DataPort.user.data.vip);
        Hashtable hs = new Hashtable();

        vipLvText.text = Language.Get(41003, new string[] { DataPort.user.data.vip.ToString() });
        // The text is split on newlines, then joined again with a newline after each entry, so it
        // ends with one trailing newline.
        string[] info = vipPower.info.ToArray('\n', isDelon: true);
        string vipInfo = string.Empty;
        for (int i = 0; i < info.Length; i++)
        {
            vipInfo += info[i] + "\n";
        }
        vipInfoText.text = vipInfo;
    }
    // Update is called once per frame
    void Update()
    {
    }

    public static void Show(int lastVipLv)
    {
    }

    public void ClickReturnButton()
    {
        Destroy(gameObject);
    }

    public void ClickVipButton()
    {
        ClickReturnButton();
    }

    /// <summary> 点击了 领取VIP每日礼包 </summary>
    public void ClickVipDailyButton()
    {
        ClickReturnButton();
    }
}
