/*
 * Shows one team slot in a battle list: a title with the 1-based slot number, the team's fight
 * value, its non-zero pet ids in a CellItemList, and a status line. The owner calls SetContent
 * with a team, or null for an empty slot, plus its index and a callback. The fight button is
 * hidden first and only shown for an opponent's team that has pets and a win value of -1. Clicking
 * it hands the stored team and index back to the callback. Whether a team is the player's own is
 * decided by comparing its uid string with the logged-in user's uid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class KOBMyBattleAtkDefCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtTitle;
    [SerializeField]
    private LanguageLabel txtFight;
    [SerializeField]
    private LanguageLabel txtInfo;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private CellItemList cellItemList;

    /// <summary>
    /// Team, index and callback are kept so OnClickFight can report which slot was chosen.
    /// </summary>
    private FSTeamVo fsTeamVo;
    private int index;
    private Action<FSTeamVo, int> callBack;

    public void SetContent(FSTeamVo _fsTeamVo, int _index, Action<FSTeamVo, int> _callBack)
    {
        fsTeamVo = _fsTeamVo;
        index = _index;
        callBack = _callBack;

        // Every element is reset first so a previous call's state does not carry over; only the
        // enemy branch below turns the button back on.
        btnFight.gameObject.SetActive(false);
        // The title shows the slot 1-based, e.g. index 0 gives "1".
        txtTitle.text = Language.Get(54029, new string[] { (_index + 1).ToString() });
        txtInfo.text = string.Empty;

        // NO TEAM
        if (fsTeamVo == null)
        {
            // Empty slot: a fixed message and no fight value, and nothing below runs.
            txtInfo.text = Language.Get(54021);
            txtFight.text = string.Empty;
            return;
        }

        txtFight.text = Language.Get(54038, new string[] { fsTeamVo.fight.ToString() });
        // Zero ids are dropped, so pets [12, 0, 7] become "p_12:0,p_7:0", which setData splits on
        // commas.
        string petStr = GetPetStr(fsTeamVo.pets);
        cellItemList.setData(petStr, ',');
        cellItemList.CreatedStopSroll();


        // MY TEAM
        if (fsTeamVo.uid.Equals(DataPort.user.data.uid.ToString()))
        {
            // For the player's own team, win -1 and win 1 pick separate messages and every other
            // value falls to the last one; the latter two insert tidE.
            if (fsTeamVo.win == -1)
            {
                txtInfo.text = Language.Get(54039);
            }
            else if (fsTeamVo.win == 1)
            {
                txtInfo.text = Language.Get(54040, new string[] { fsTeamVo.tidE.ToString() });
            }
            else
            {
                txtInfo.text = Language.Get(54041, new string[] { fsTeamVo.tidE.ToString() });
            }
        }
        // ENEMY TEAM
        else
        {
            // NO PET       
            if (petStr.Equals(string.Empty))
            {
                // An enemy team with no non-zero pets shows a fight value of 0 and no button,
                // whatever its win value.
                txtFight.text = Language.Get(54038, new string[] { "0" });
            }
            else if (fsTeamVo.win == -1)
            {
                // This is the only case where the button appears: an enemy team with pets and win
                // -1.
                btnFight.gameObject.SetActive(true);
            }
            else if (fsTeamVo.win == 1)
            {
                txtInfo.text = Language.Get(54058, new string[] { fsTeamVo.tidE.ToString() });
            }
            else
            {
                txtInfo.text = Language.Get(54042, new string[] { fsTeamVo.tidE.ToString() });
            }
        }
    }

    /// <summary>
    /// Entries are appended with a comma prefix except before the first one; an empty or all-zero
    /// list gives an empty string.
    /// </summary>
    private string GetPetStr(List<int> pets)
    {
        int len = pets.Count;
        string petStr = string.Empty;

        for (int i = 0; i < len; i++)
        {
            if (pets[i] != 0)
            {
                petStr = petStr == string.Empty ? "p_" + pets[i] + ":0" : petStr + ",p_" + pets[i] + ":0";
            }
        }

        return petStr;
    }

    /// <summary>
    /// Nothing happens when no callback was passed to SetContent.
    /// </summary>
    public void OnClickFight()
    {
        if (callBack != null)
        {
            callBack(fsTeamVo, index);
        }
    }
}
