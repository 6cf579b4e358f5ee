/*
 * Shows an explanation text chosen by the integer data. UpdateUI reads the first base_explain row
 * whose eid equals it, and FormatData fills placeholders for entry 12 from base_point_exchange
 * rows. Destroying the view reshows the ResetHero model when that panel is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipExplain : UIViewController<int>
{
    [SerializeField]
    private Text txtContent;

    public override void UpdateUI()
    {
        base.UpdateUI();
        Base_explain vo = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_explain>("base_explain", "eid=" + data, string.Empty);
        if (vo != null)
        {
            txtContent.text = FormatData(vo.content, vo.eid);
        }
        else
        {
            // With no matching row, the text is cleared instead of keeping the old content.
            txtContent.text = string.Empty;
        }
    }

    private string FormatData(string s, int eid)
    {
        switch (eid)
        {
            case 12:
                var bpeList = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_point_exchange>("base_point_exchange", string.Empty, string.Empty);
                for (int i = 0; i < bpeList.Count; i++)
                {
                    int id = bpeList[i].id;
                    int num = bpeList[i].num;
                    int exchange = bpeList[i].exchange;
                    // Placeholders are keyed by row id. For example, a row with id 3, num 50 and
                    // exchange 10 turns "#num3$" into "50" and "#exchange3$" into "10".
                    s = s.Replace("#num" + id.ToString() + "$", num.ToString());
                    s = s.Replace("#exchange" + id.ToString() + "$", exchange.ToString());
                }
                break;
        }

        return s;
    }
    private void OnDestroy()
    {
        if (ResetHero.Instance != null && ResetHero.Instance.gameObject.activeSelf)
        {
            ResetHero.Instance.showHideModel(true);
        }
    }

    public void OnClickClose()
    {
        MainController.CloseUI(   "TipExplain" );
    }
}
