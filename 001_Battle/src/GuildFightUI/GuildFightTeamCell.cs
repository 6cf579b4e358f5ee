/*
 * Shows one of the current user's guild fight team slots, picked by index. The slot is locked when
 * the level that row 1 of base_guild_fight requires for this index is above the user's level.
 * Otherwise it offers a formation button, which is hidden during status type 2. Pet icons come
 * with their HP, and the status text shows defeated, fighting or fight power. onClickFormat builds
 * formation data from this team's pets and the user's pets that no other team uses, opens the
 * Formation view, and hides the guild list and my-team panels. FormatCB shows them again when that
 * view reaches its Hide state.
 */
using GuildFightUI;
using DB;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    /// <summary>
    /// 军团系统 -- 队伍单元
    /// </summary>
    public class GuildFightTeamCell : MonoBehaviour
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI txtNum;
        [SerializeField]
        private TMPro.TextMeshProUGUI txtFight;
        [SerializeField]
        private Text txtFightTip;
        [SerializeField]
        private GuildFightTeamIconCell[] iconS;
        [SerializeField]
        private Text txtLock;
        [SerializeField]
        private Text txtKillName;
        [SerializeField]
        private Button btnFormat;
        [SerializeField]
        private GameObject fightEff;
        private User_guild_fight_team data;
        /// <summary>
        /// Team number for this slot. It is used for the lock level, the label, and to match teamid
        /// when excluding other teams' pets.
        /// </summary>
        private int index;


        void Start()
        {

        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="_data"></param>
        public void setData(User_guild_fight_team _data, int _index)
        {
            data = _data;
            index = _index;
            updataUI();
        }

        private void updataUI()
        {
            // The effect is hidden on every redraw and shown again only in status type 2 with data
            // whose isfight is set.
            if (fightEff != null)
            {
                fightEff.gameObject.SetActive(false);
                if (DataPort.guildFight.statusType == 2&&data!=null)
                {
                    fightEff.gameObject.SetActive(data.isfight);
                }
            }

            // These defaults are reset on every redraw: the fight tip hidden, fight text at 0.8
            // scale, kill name hidden. The branches below reveal what applies.
            txtFightTip.transform.SetLocalScaleX(0);
            txtFight.transform.SetLocalScaleX(0.8f);
            txtKillName.transform.SetLocalScaleX(0);

            // Row 1 of the config is read on every redraw, and lv(index) gives the user level this
            // slot needs.
            Base_guild_fight baseFight = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "id=1");
            txtNum.text = Language.Get(23237, new string[] { index.ToString() });
            // E.g. a required level of 30 with the user at level 25 locks the slot, hides the
            // button and shows 30 in the lock text. With no config row the slot is treated as
            // unlocked.
            if (baseFight!=null && baseFight.lv(index) > DataPort.user.data.lv)
            {
                btnFormat.transform.SetLocalScaleX(0);
                txtLock.text = Language.Get(23238, new string[] { baseFight.lv(index).ToString() });
                txtLock.transform.SetLocalScaleX(1);
            }
            else
            {//战斗阶段仅仅看
                txtLock.transform.SetLocalScaleX(0);
                if (DataPort.guildFight.statusType == 2)
                {
                    btnFormat.transform.SetLocalScaleX(0);
                }
                else
                {
                    btnFormat.transform.SetLocalScaleX(1);
                }
                
            }
            
            // The lock state above is already applied, so an empty slot only clears its icons and
            // shows the 23236 text.
            if (data == null || data.IsEmptyFormat)
            {
                for (int i = 0; i < iconS.Length; i++)
                {
                    iconS[i].Clear();
                }
                txtFight.text = Language.Get(23236);
                return;
            }
            string[] pids = data.formation.ToArray(',',true,true);
            string[] hp = data.blood.ToArray(',', true, true);
            string[] lv =data.lv.ToArray(',', true, true);
            string[] grow = data.grow.ToArray(',', true, true);

            // A "0" entry clears its icon. Other entries are passed in the order pid, HP, level,
            // grow, which is the order GuildFightTeamIconCell.setData expects.
            for (int i = 0; i < pids.Length; i++)
            {
                if (!pids[i].Equals("0"))
                {
                    iconS[i].setData(int.Parse(pids[i]), int.Parse(hp[i]), int.Parse(lv[i]), int.Parse(grow[i]));
                }
                else
                {
                    iconS[i].Clear();
                }
            }

            if (DataPort.guildFight.statusType == 2)//战斗阶段
            {
                // Only the exact blood string "0,0,0" counts as a fully beaten team, and then the
                // name stored in beatname is shown under the 23240 label.
                if (data.blood.Equals("0,0,0"))
                {
                    txtFight.text = Language.Get(23239);//空闲中
                    // Changing the scale alone would not show an inactive object, so it is
                    // activated first.
                    if (!txtKillName.gameObject.activeSelf)
                    {
                        txtKillName.gameObject.SetActive(true);
                    }
                    txtKillName.transform.SetLocalScaleX(1);
                    txtKillName.text = Language.Get(23240) + "\n" + data.beatname;
                }
                else if (data.isfight)
                {
                    // While fighting, the fight tip replaces the fight power text.
                    txtFightTip.transform.SetLocalScaleX(1);
                    txtFight.transform.SetLocalScaleX(0);
                    if (string.IsNullOrEmpty(data.fightname))
                    {
                        txtFightTip.text = Language.Get(23241);
                    }
                    else
                    {
                        // With no opponent name template 23241 is used. Otherwise activeid above 0
                        // picks 23242 and any other value picks 23243, each given the opponent
                        // name.
                        if (data.activeid > 0)
                        {
                            txtFightTip.text = Language.Get(23242, new string[] { data.fightname });
                        }
                        else
                        {
                            txtFightTip.text = Language.Get(23243, new string[] { data.fightname });
                        }
                    }
                }
                else
                {
                    txtFight.text = Language.Get(106) + data.fight;//战力
                }
            }
            else
            {
                txtFight.text = Language.Get(106) + data.fight;//战力
            }
        }

        //阵型
        public void onClickFormat()
        {
            // This local variable hides the data field, so the team is read through this.data
            // below.
            ForamtionData data = new ForamtionData();
            data.curFormationType = FormationType.GUILDFIGHT;

            data.guildFightData = new GuildFightData();
            data.guildFightData.curTeam = index;
            // A missing or empty team starts the editor with three "0" slots.
            data.guildFightData.strPet = this.data == null || this.data.IsEmptyFormat ? "0,0,0".ToArray(',', true, true) : this.data.formation.ToArray(',', true, true);
            //找出其他队伍的上阵宠物Id
            List<int> otherPids = new List<int>();
            // Pets from the user's other non-empty teams are collected, matched by teamid not
            // equal to this index. Their "0" entries are added as 0.
            List<User_guild_fight_team> allTeams = DataPort.guildFight.ListMyTeam.FindAll(p => p.uid == DataPort.user.data.uid);
            for (int i = 0; i < allTeams.Count; i++)
            {
                if (allTeams[i].teamid!=index&&!allTeams[i].IsEmptyFormat)
                {
                    string[] pids =allTeams[i].formation.ToArray(',',true,true);
                    for (int j = 0; j < pids.Length; j++)
                    {
                        otherPids.Add(int.Parse(pids[j]));
                    }
                }
            }

            List<User_pet> pets = new List<User_pet>();
            List<User_pet> allPet = DataPort.pet.GetAllUserPet();
            // Only pets whose pid appears in no other team are offered, so one pet cannot be
            // placed in two teams.
            for (int i = 0; i < allPet.Count; i++)
            {
                if (otherPids.IndexOf(allPet[i].pid)==-1)
                {
                    pets.Add(allPet[i]);
                }
            }
            data.guildFightData.listUserPetG = pets;

            // The Formation view is loaded under this cell's grandparent transform, and the
            // callback receives the loaded object.
            UIViewSwitcher.LoadToState(transform.parent.parent, "Formation", ViewState.Show, data, true, false, false, (o) =>
            {
                //隐藏军团自身界面
                showHidePanel(false);
                UIView view = o.GetComponent<UIView>();
                // The Hide state's after-enter event calls FormatCB, which brings the guild panels
                // back.
                view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(FormatCB);//监听阵型界面隐藏了

            }, false);
        }

        //阵型界面隐藏了
        public void FormatCB()
        {
            showHidePanel(true);
        }
        

        //显示还是隐藏军团界面
        private void showHidePanel(bool isShow)
        {
            // Each panel is checked for null on its own and is hidden or shown only by its X
            // scale.
            if(GuildFightList.instance != null)
                GuildFightList.instance.gameObject.transform.SetLocalScaleX(isShow ? 1 : 0);

            if (GuildFightMyTeam.instance != null)
                GuildFightMyTeam.instance.gameObject.transform.SetLocalScaleX(isShow ? 1 : 0);
        }
    }
}
