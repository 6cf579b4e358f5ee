/*
 * Shows the combined stats of all owned maids and the level-by-level bonus list of one maid.
 * OnBeforEnter takes the maid from the view pipeline. updataUI then fills eight number labels from
 * two property sets and builds one rich-text line per base_maid_exp row of that maid, coloured by
 * whether she has reached that level.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Maid
{
    public class MaidTipProperty : MonoBehaviour
    {
        /// <summary>
        /// Needs at least eight entries: 0 to 3 take hp, attack, pDef and mDef from the first
        /// property set, and 4 to 7 take the same stats from the second.
        /// </summary>
        [SerializeField] private TMPro.TextMeshProUGUI[] languageLabel;

        [SerializeField] private Text txt_info;
        private User_maid vo;

        void Start()
        {
        }

        public void OnBeforEnter()
        {
            object tempVo = UIViewPipeline.Get("MaidTipProperty");
            vo = (User_maid)tempVo;
            updataUI();
        }

        private void updataUI()
        {
            if (vo == null)
            {
                return;
            }
            // Computed over all of the user's maids, not only vo; the result must hold at least
            // two entries.
            Property[] properties = DataPort.maid.GetMaidProperty(DataPort.maid.getAllUserMaids(),true);
            Property p0 = properties[0];
            Property p = properties[1];
            languageLabel[0].text = Func.Obj2StringNumber(p0.hp, 0);
            languageLabel[1].text = Func.Obj2StringNumber(p0.attack, 0);
            languageLabel[2].text = Func.Obj2StringNumber(p0.pDef, 0);
            languageLabel[3].text = Func.Obj2StringNumber(p0.mDef, 0);
            languageLabel[4].text = Func.Obj2StringNumber(p.hp, 0);
            languageLabel[5].text = Func.Obj2StringNumber(p.attack, 0);
            languageLabel[6].text = Func.Obj2StringNumber(p.pDef, 0);
            languageLabel[7].text = Func.Obj2StringNumber(p.mDef, 0);

            List<Base_maidExp> exps = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_maidExp>("base_maid_exp", "mid=" + vo.baseData.id, string.Empty);
            string info = string.Empty;
            string lvInfostr = " ";
            string lvspace = string.Empty;
            // Starts at 1, so the first row returned is not listed.
            for (int i = 1; i < exps.Count; i++)
            {
                lvInfostr = " ";
                // A row with extra info puts it on a new, indented line.
                if (exps[i].info != null && !exps[i].info.Equals(string.Empty))
                {
                    lvInfostr += "\n        ";
                }
                // Three spaces from level 10 up and four below, so one- and two-digit levels line
                // up: level 9 gets four spaces and level 12 gets three.
                if (exps[i].lv >= 10)
                {
                    lvspace = "   ";
                }
                else
                {
                    lvspace = "    ";
                }
                // Levels at or below the maid's current level get the first colour and later
                // levels get the second.
                if (exps[i].lv <= vo.lv)
                {
                    info = info + "<color=#A95612>" + Language.Get(47)
                           + exps[i].lv + lvspace + exps[i].getProInfo() + lvInfostr + exps[i].info + "</color>" + "\n";
                }
                else
                {
                    info = info + "<color=#A17A3F>" + Language.Get(47)
                           + exps[i].lv + lvspace + exps[i].getProInfo() + lvInfostr + exps[i].info + "</color>" + "\n";
                }
            }
            txt_info.text = info;
        }

        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "MaidTipProperty", ViewState.Hide);
        }
        

    }
}
