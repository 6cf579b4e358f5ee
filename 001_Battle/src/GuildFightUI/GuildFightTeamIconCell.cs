/*
 * Wraps a GuildFightPetCell with its own HP bar for a team slot. setData stores the pet id, HP,
 * level and grow, then redraws. The icon turns grey at HP 0 or below, and the bar is hidden when
 * there is no pet, in status type 1, or at HP 0 or below. Otherwise the bar is scaled to HP over
 * 100. Clear hides the icon and bar and removes the grey.
 */
using GuildFightUI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    /// <summary>
    /// 军团系统 -- 队伍Icon单元
    /// </summary>
    public class GuildFightTeamIconCell : MonoBehaviour
    {
        [SerializeField]
        private GuildFightPetCell iconParent;
        [SerializeField]
        private SlideHPTip slideHP;
        /// <summary>
        /// -1 means no pet has been set. Clear does not reset this value.
        /// </summary>
        private int pid = -1;
        private int hp;
        private int lv;
        private int grow;

        void Start()
        {

        }

        public void setData(int _pid, int _hp, int _lv, int _grow)
        {
            pid = _pid;
            hp = _hp;
            lv = _lv;
            grow = _grow;

            updataUI();
        }

        public void updataUI()
        {
            if (pid != -1)
            {
                iconParent.setData(pid,lv,grow);
                // The HP passed here goes only to the grey state, since the inner cell's own HP
                // bar is not given a value.
                Func.SetGrey(iconParent.gameObject, hp <= 0);
            }

            if (pid == -1 || DataPort.guildFight.statusType == 1 || hp <= 0)
            {
                slideHP.transform.SetLocalScaleX(0);
            }
            else
            {
                slideHP.transform.SetLocalScaleX(1);
                // HP is a percentage, e.g. 60 scales the bar to 0.6.
                float hpV = hp / 100f;
                slideHP.SetScaleXOnly(hpV);
            }
        }

        public void Clear()
        {
            iconParent.Clear();
            slideHP.transform.SetLocalScaleX(0);
            Func.SetGrey(iconParent.gameObject, false);
        }
    }
}
