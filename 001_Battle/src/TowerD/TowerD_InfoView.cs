/*
 * Shows the selected tower stage: its reward preview, remaining attempts and their price,
 * recommended power, and current formation power. It also starts a fight from this panel. setData
 * stores the stage and redraws. onClickFight reuses the fightCost that the last redraw computed,
 * then goes through checks, an optional confirmation and a cost prompt before asking
 * DataPort.towerDespair to start the fight.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TowerD
{
    public class TowerD_InfoView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI txtPower;
        [SerializeField] private Text txtPowerTip;
        [SerializeField] private CellItemList cellList;
        [SerializeField] private Text txtAction;
        [SerializeField] private Button btnFight;
        [SerializeField] private TextMeshProUGUI txtAwardTip;

        /// <summary>
        /// Item cost string for the next attempt, written as fields separated by ':' with the
        /// amount at index 1. It stays empty while attempts are free.
        /// </summary>
        private string fightCost;
        private TowerD_PassVO vo;

        void Start()
        {

        }

        public void setData(TowerD_PassVO _vo)
        {
            vo = _vo;

            updateUI();
        }
        void updateUI()
        {
            if (vo == null) return;

            // Stages with no user record, or not yet passed, show the first-clear reward; passed
            // stages show the repeat reward.
            if (vo.dataUser == null || !vo.dataUser.isPass)
            {
                txtAwardTip.text = Language.Get(52032);
                cellList.setData(Func.GetAwardSubEquipString(vo.dataBase.first_award_show), ',');          //首次通过
            }
            else
            {
                txtAwardTip.text = Language.Get(24010);
                cellList.setData(Func.GetAwardSubEquipString(vo.dataBase.awardShow), ',');
            }

            // dataUser.num is the number of attempts left. At 0 the fight button is greyed out and
            // a different label is shown.
            if (vo.dataUser.num == 0)
            {
                txtAction.text = Language.Get(44044);
                Func.SetGrey(btnFight.gameObject, true);
            }
            else
            {
                fightCost = string.Empty;
                Func.SetGrey(btnFight.gameObject, false);
                // Attempts used is the total minus what is left. For example, a total of 5 with 3
                // left gives 2.
                int cseNum = vo.dataBase.num - vo.dataUser.num;       //已挑战次数

                if (cseNum < vo.dataBase.free)
                {
                    txtAction.text= Language.Get(52016);
                }
                else
                {
                    // The first paid attempt uses cost and later ones use cost1. With free = 2,
                    // used attempts 0 and 1 are free, attempt 2 costs cost, and attempt 3 onward
                    // costs cost1.
                    if (cseNum - vo.dataBase.free == 0)
                    {
                        fightCost = vo.dataBase.cost;
                    }
                    else
                    {
                        fightCost = vo.dataBase.cost1;
                    }

                    txtAction.text = Language.Get(52003, new string[] { fightCost.ToArray(':', true, true)[1] });          //次数
                }
            }
            txtPowerTip.text = Language.Get(24016, new string[] { Func.Obj2StringNumber(vo.dataBase.fightAdvice) });
            List<User_pet> listP = DataPort.pet.GetAllUserPet();
            int currPower = 0;
            // Power counts every owned pet with a formation slot plus the placed mercenary, if
            // any.
            for (int i = 0; i < listP.Count; i++)
            {
                if (listP[i].positiondesp != 0)
                {
                    currPower += listP[i].FightPower;
                }
            }
            User_guild_mercenary usergm = DataPort.guild.GetMercenaryBuyPos();
            if (usergm != null)
            {
                currPower += usergm.fight;
            }
            txtPower.text = Func.Obj2StringNumber(currPower);

        }

        public void onClickFormat()
        {
            // Passes the stage's user record to the formation screen, which reads it in
            // OnBeforeShow.
            UIViewSwitcher.LoadToState(TowerDespair.instance.transform.parent, "TowerDespairFormat", ViewState.Show, vo.dataUser, true);
        }

        /// <summary>
        /// 挑战
        /// </summary>
        public void onClickFight()
        {
            if (vo.dataUser.num == 0)
            {
                DataPort.tip.ViewSys(Language.Get(52017));
                return;
            }
            int cseNum = vo.dataBase.num - vo.dataUser.num;       //已挑战次数
            // Paid attempts require owning at least the amount in fightCost; otherwise the buy
            // prompt opens with that amount.
            if (cseNum >= vo.dataBase.free && DataPort.item.GetUserHasNum(fightCost) < int.Parse(fightCost.ToArray(':', true, true)[1]))
            {
                DataPort.towerDespair.tipBuy(int.Parse(fightCost.ToArray(':', true, true)[1]));                //购买钥匙
                return;
            }

            List<User_pet> listP = DataPort.pet.GetAllUserPet().FindAll(p => p.positiondesp != 0);
            int checkNum = 0;
            for (int i = 0; i < listP.Count; i++)
            {
                // Eroded pets do not count as able to fight, but the placed mercenary always
                // counts.
                if (listP[i].positiondesp != 0 && !listP[i].iserode)
                {
                    checkNum++;
                }
            }
            User_guild_mercenary usergm = DataPort.guild.GetMercenaryBuyPos();
            if (usergm != null)
            {
                checkNum++;
            }
            if (checkNum == 0)
            {
                DataPort.tip.ViewSys(Language.Get(25002));
                return;
            }
            DateTime dt = Func.GetDateTime((int)DataPort.user.data.timeLogin);
            // The day key joins year, month and day digits without separators and is taken from
            // the login time, not the current clock.
            string today = string.Empty + dt.Year + dt.Month + dt.Day;
            string lastCloseTime = PlayerPrefs.GetString(DataPort.user.data.uid + "despair", string.Empty);

            // The confirmation listing the formation is shown only when the stored key differs
            // from today; otherwise the fight starts directly.
            if (!lastCloseTime.Equals(today))
            {
                PlayerPrefs.SetString(DataPort.user.data.uid + "despair", today);
                string namest = string.Empty;
                // The confirmation lists the names of all pets with a slot, eroded ones included,
                // separated by two spaces.
                for (int i = 0; i < listP.Count; i++)
                {
                    if (string.IsNullOrEmpty(namest))
                    {
                        namest = listP[i].BasePet.name;
                    }
                    else namest += "  " + listP[i].BasePet.name;
                }
                DataPort.tip.ViewAnswer(Language.Get(52020, new string[] { namest }), () => { goFightFunc(); });
            }
            else
            {
                goFightFunc();
            }
        }
        /// <summary>
        /// A paid attempt first shows an item-use dialog whose confirm runs goFightFunc2; a free
        /// attempt fights directly.
        /// </summary>
        void goFightFunc()
        {
            if (!string.IsNullOrEmpty(fightCost))
            {
                TipItemUseVo tipv = new TipItemUseVo();
                tipv.title2 = Language.Get(52021);
                tipv.num = int.Parse(fightCost.ToArray(':', true, true)[1]);
                tipv.hasNum = DataPort.item.GetUserHasNum(fightCost);
                CommonCellData item = new CommonCellData(fightCost, 0);
                tipv.info = Language.Get(52030);
                tipv.award = fightCost;
                tipv.onEnter = goFightFunc2;
                DataPort.tip.ViewItemUse(tipv);
            }
            else goFightFunc2();
        }
        private void goFightFunc2()
        {
            DataPort.towerDespair.GoFight(vo.dataBase);
        }
        public void onClickClose()
        {
            MainController.CloseUI("TowerDespair");
        }
    }
}
