/*
 * Shows one guild fight team as a row: a red or blue backdrop for the current user's side or the
 * other side, the team name, its fight power, its rank, and pet icons built from comma-separated
 * formation, level, grow and blood strings. setData stores the values but only redraws once Start
 * has run, and Start does the first redraw, so data given before Start still appears. During
 * status type 2 the fight effect can show, each pet icon gets an HP value, and a click on any icon
 * routes to onClick. onClick checks the user's own teams before opening the challenge view against
 * this team.
 */
using GuildFightUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    /// <summary>
    /// 军团系统 -- 队伍列表单元
    /// </summary>
    public class GuildFightMenberCell : MonoBehaviour
    {
        [SerializeField]
        private GameObject bgRed;
        [SerializeField]
        private GameObject bgBlue;
        [SerializeField]
        private Text txtName;
        [SerializeField]
        private Text txtFight;
        [SerializeField]
        private TMPro.TextMeshProUGUI txtRank;
        [SerializeField]
        private GameObject fightEff;
        [SerializeField]
        private GuildFightPetCell[] petcells;

        private User_guild_fight_team data;
        private bool isMy;
        
        /// <summary>
        /// Stays true until Start runs, so setData calls made earlier only store data and leave
        /// drawing to Start.
        /// </summary>
        private bool isAwake = true;

        private int rank;

        private void Awake()
        {
            // Both backdrops are activated but collapsed to zero X scale, so neither shows until
            // updataUI picks one by scaling it to 1.
            bgRed.gameObject.SetActive(true);
            bgBlue.gameObject.SetActive(true);
            bgRed.transform.SetLocalScaleX(0);
            bgBlue.transform.SetLocalScaleX(0);
        }

        private void Start()
        {
            isAwake = false;
            updataUI();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_isMy">是否当前用戶</param>
        public void setData(User_guild_fight_team _data, bool _isMy,int _rank)
        {
            rank = _rank;
            data = _data;
            isMy = _isMy;
            if (!isAwake)
            {
                updataUI();
            }
        }

        private void updataUI()
        {
            if (fightEff != null)
                fightEff.gameObject.SetActive(false);
            // With no data the effect is still hidden, but the texts and icons keep whatever they
            // showed before.
            if (data == null)
            {
                return;
            }
            if (isMy)
            {
                bgRed.transform.SetLocalScaleX(0);
                bgBlue.transform.SetLocalScaleX(1);
            }
            else
            {
                bgRed.transform.SetLocalScaleX(1);
                bgBlue.transform.SetLocalScaleX(0);
            }
            // The effect is only switched on in status type 2, and then follows the team's isfight
            // flag.
            if (DataPort.guildFight.statusType == 2)//战斗阶段
            {
                if (fightEff != null) fightEff.gameObject.SetActive(data.isfight);
            }
            txtName.text = data.name;
            txtFight.text = Language.Get(106) + Func.Obj2StringNumber(data.fight);//战力 
            txtRank.text = rank.ToString();

            //阵型
            string[] pids = data.formation.ToArray(',', true, true);
            //清理
            for (int i = 0; i < petcells.Length; i++)
            {
                // Every slot is cleared first, so slots that this formation leaves empty or marks
                // as "0" do not keep pets from earlier data.
                petcells[i].Clear();
            }

            //类型 grow
            string[] grows = data.grow.ToArray(',', true, true);
            //等级 lv
            string[] lvs = data.lv.ToArray(',', true, true);
            //血量 blood
            string[] bloods = data.blood.ToArray(',', true, true);
            // The same index is read from the level, grow and blood arrays and from petcells, so
            // each of them needs at least as many entries as the formation.
            for (int i = 0; i < pids.Length; i++)
            {
                // An empty entry or "0" marks an empty slot, and that slot stays cleared.
                if (!string.IsNullOrEmpty(pids[i]) && !pids[i].Equals("0"))
                {
                    if (DataPort.guildFight.statusType == 2)
                    {
                        // The blood value is passed as the icon's HP, and the click callback lets
                        // a tap on any pet start a challenge against this team.
                        petcells[i].setData(int.Parse(pids[i]), int.Parse(lvs[i]), int.Parse(grows[i]), int.Parse(bloods[i]));
                        petcells[i].onClickCB = onClick;
                    }
                    else
                    {
                        petcells[i].setData(int.Parse(pids[i]), int.Parse(lvs[i]), int.Parse(grows[i]));
                    }
                }
            }
        }
        //挑战
        public void onClick()
        {
            // Rows from the user's own side are ignored, and so are clicks outside status type 2.
            if (isMy || DataPort.guildFight.statusType != 2) return;
            // Only teams whose uid matches the logged-in user are counted.
            List<User_guild_fight_team> myTeams = DataPort.guildFight.ListMyTeam.FindAll(p => p.uid == DataPort.user.data.uid);
            int allowFight = 0;
            int num = 0;
            if (myTeams != null && myTeams.Count > 0)
            {
                // num counts teams that have a formation and allowFight counts those not all dead,
                // e.g. three teams with one empty and one of the other two all dead give num 2 and
                // allowFight 1, so the challenge proceeds.
                for (int i = 0; i < myTeams.Count; i++)
                {
                    if (!myTeams[i].IsEmptyFormat)
                    {
                        num++;
                        allowFight++;
                        if (myTeams[i].IsAllDie) allowFight--;
                    }
                }
            }
            // When no team can fight, the message depends on num: 0 means no team has a formation,
            // otherwise every formed team is dead.
            if (allowFight == 0)
            {
                if (num == 0)
                {
                    DataPort.tip.ViewSys(Language.Get(23229));//没有可出战的队伍
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(23230));//可出战队伍已全部阵亡
                }
                return;
            }
            // This row's team is passed as the data for the GuildFightToFight view.
            GuildMain.OpenUI("GuildFightToFight", null, data, true);
        }
    }
}
