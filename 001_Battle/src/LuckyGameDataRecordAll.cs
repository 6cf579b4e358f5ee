/*
 * Formats an all-players log row from the entry's name and content with text 48054.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyGameDataRecordAll : UIDataController<User_wheel_log>
{
    [SerializeField]
    Text txt_info;
    public override void UpdateUI()
    {
        base.UpdateUI();
        txt_info.text = FormatString();
    }

    private string FormatString()
    {
        return Language.Get(48054, new string[] { Data.name, Data.content }, '*');
    }
}
