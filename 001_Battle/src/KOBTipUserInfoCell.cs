/*
 * Fills one team row with a numbered title, the team's strength and its hero icons built from the
 * pet ids. When the team is not open, it shows a lock hint instead and hides the icons and
 * strength.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 王者阵容（小cell）
/// </summary>
public class KOBTipUserInfoCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtTitle;   //标题(第n队) 
    [SerializeField]
    private LanguageLabel txtFight; //战力
    [SerializeField]
    private LanguageLabel txtInfo;  //每队提示
    [SerializeField]
    private CellItemList cellItemList;  //英雄角色

    private FSTeamVo fsTeamVo;
    private int index;

    public void SetContent(FSTeamVo _fsTeamVo, int _index)
    {
        fsTeamVo = _fsTeamVo;
        index = _index;
        // Titles are 1-based; for example, index 0 shows team 1.
        txtTitle.text = Language.Get(54029, new string[] { (_index + 1).ToString() });
        txtFight.text = Language.Get(54038, new string[] { fsTeamVo.fight.ToString() });

        //角色
        cellItemList.gameObject.SetActive(true);
        // The ',' argument matches the separator that GetPetStr puts between keys.
        cellItemList.setData(GetPetStr(), ',', false, true, true);
        txtInfo.text = string.Empty;

        if (fsTeamVo.open == 0)
        {
            // The unlock count comes from kingOfBattle.OpenNum at this row's index, not from the
            // team's own openNum.
            txtInfo.text = Language.Get(54057, new string[] { DataPort.kingOfBattle.OpenNum[_index].ToString() });
            // Hidden when locked; shown again above when a reused cell gets an unlocked team.
            cellItemList.gameObject.SetActive(false);
            txtFight.text = string.Empty;
        }

        cellItemList.CreatedStopSroll();
    }

    /// <summary>
    /// 获取阵容英雄角色字符串
    /// </summary>
    private string GetPetStr()
    {
        int i;
        int num = fsTeamVo.pets.Count;
        string rtnStr = string.Empty;

        for (i = 0; i < num; i++)
        {
            // Zero ids are skipped; for example, pets 101, 0, 205 give "p_101:0,p_205:0", and an
            // empty list gives an empty string.
            if (fsTeamVo.pets[i] == 0)
            {
                continue;
            }

            if (rtnStr == string.Empty)
            {
                rtnStr = "p_" + fsTeamVo.pets[i] + ":" + 0;
            }
            else
            {
                rtnStr = rtnStr + ",p_" + fsTeamVo.pets[i] + ":" + 0;
            }
        }

        return rtnStr;
    }

    void OnDestroy()
    {

    }
}
