/*
 * Shows the details of another player's maid before a raid and starts the raid fight.
 * MaidTipManage.ShowKill sends the SnatchMaid request and wraps the reply with the target id in a
 * TipKillVo. OnBeforEnter reads that object back from UIViewPipeline, sums the player's own
 * maid-position fight power, parses the reply in SnatchMaidCB and fills the labels in updataUI.
 * onClickFight leads to GoFight, which sends MaidFightStart; its reply is turned into a
 * FightStartMaid that loads the battle scene. The sub-award strings and myPower are set while the
 * view opens and read later by updataUI and the battle setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// 女仆打劫提示
/// </summary>
namespace Maid
{
    /// <summary>
    /// Pairs the raid target's id with the raw SnatchMaid reply, so MaidTipKill can read both once
    /// the view opens.
    /// </summary>
    public class TipKillVo
    {
        public int ouid;
        public JsonData jsdata;
        public TipKillVo(int _ouid, JsonData _jsdata)
        {
            this.ouid = _ouid;
            this.jsdata = _jsdata;
        }
    }


    public class MaidTipKill : MonoBehaviour
    {




        // 使用 SerializeField 特性来显示/设置这些字段到 Inspector 中
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text txt_name;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text txt_lv;

        [UnityEngine.SerializeField]
        private TextMeshProUGUI txt_power;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text txt_gold;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text txt_gift;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text txt_box;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text txt_powerMy;

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject[] contPets;

        /// <summary>
        /// oid stays -1 until OnBeforEnter copies the target id in. currTime holds the server time
        /// of the last fight request sent; it starts at 0, so the first request passes the
        /// six-second check in GoFight.
        /// </summary>
        private int oid = -1, currTime;
        private User_maidOut userFriend;
        private string award;
        private List<CommonCell> listCell;
        private TipKillVo tipVo;
        /// <summary>
        /// Each of the three sub-award strings stays "0" when the reply has no maidSubAward, and
        /// updataUI appends a red suffix only to values that differ from "0".
        /// </summary>
        private string subGold = "0";
        private string subGift = "0";
        private string subBox = "0";
        /// <summary>
        /// Total fight power of the player's own maid-position pets, summed in OnBeforEnter and
        /// cast back to int for FightStartMaid.myFight.
        /// </summary>
        private XorInt myPower;
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Resets the sub-award strings and all labels first, so values from an earlier target
        /// never show while the new reply is loaded.
        /// </summary>
        public void OnBeforEnter()
        {
            subGold = "0";
            subGift = "0";
            subBox = "0";
            this.txt_name.text = string.Empty;
            this.txt_lv.text = string.Empty;
            this.txt_power.text = string.Empty;
            this.txt_box.text = string.Empty;
            this.txt_gift.text = string.Empty;
            this.txt_gold.text = string.Empty;
            int pow = 0;
            List<User_pet> listPet = DataPort.pet.GetAllUserPet();
            // Only pets with a non-zero positionMaid count. For example, pets with power 1000 at
            // position 2 and 500 at position 0 give a total of 1000.
            for (int i = 0; i < listPet.Count; i++)
            {
                if (listPet[i].positionMaid != 0)
                {
                    pow += listPet[i].FightPower;
                }
            }
            myPower = (XorInt)pow;

            this.txt_powerMy.text = Language.Get("mailKill21") + "：" + Func.Obj2StringNumber(pow, 0);

            // The view data must be a TipKillVo, as ShowKill passes; any other type makes this
            // cast throw.
            tipVo = (TipKillVo)UIViewPipeline.Get("MaidTipKill");
            this.oid = tipVo.ouid;
            SnatchMaidCB(tipVo.jsdata);
        }

        /// <summary>
        /// Every key is optional. Without otherUser, userFriend keeps its earlier value, and
        /// otherPet is loaded only once a user object exists. updataUI runs at the end in every
        /// case.
        /// </summary>
        private void SnatchMaidCB(JsonData obj)
        {
            if (obj.Contains("otherUser"))
            {
                this.userFriend = new User_maidOut(obj["otherUser"]);
            }

            if (obj.Contains("award"))
            {
                this.award = (string)obj["award"];
            }
            if (obj.Contains("otherPet") && this.userFriend != null)
            {
                this.userFriend.LoadPet(obj["otherPet"]);
            }

            if (obj.Contains("maidSubAward"))
            {
                string awardStr = obj["maidSubAward"].ToString();
                // maidSubAward is a comma list read as gold, gift and box in that order, so it
                // needs at least three entries or the indexing throws.
                string[] arr = awardStr.ToArray(',', true, true);

                subGold = arr[0];
                subGift = arr[1];
                subBox = arr[2];

                // Positive values are reformatted through NumbStr2String. Zero or negative ones
                // keep the raw text from the reply.
                if (int.Parse(subGold) > 0)
                {
                    this.subGold = Func.NumbStr2String(subGold);
                }

                if (int.Parse(subGift) > 0)
                {
                    this.subGift = Func.NumbStr2String(subGift);
                }

                if (int.Parse(subBox) > 0)
                {
                    this.subBox = Func.NumbStr2String(subBox);
                }
            }

            updataUI();
        }

        /// <summary>
        /// Fills the enemy's name, level and power, reuses one CommonCell per pet slot, then shows
        /// the award totals with the sub-award deltas appended.
        /// </summary>
        private void updataUI()
        {
            this.txt_name.text = Language.Get("maid37") + "：" + this.userFriend.name;
            this.txt_lv.text = Language.Get("lvTxt") + this.userFriend.lv;
            this.txt_power.text = Language.Get("mailKill46") + Func.Obj2StringNumber(this.userFriend.fight, -1);

            if (listCell == null)
            {
                listCell = new List<CommonCell>();
            }
            // A cell is created for a slot only the first time and is then kept in listCell. Slots
            // past the enemy's pet count are hidden; with 5 slots and 3 pets, cells 0 to 2 are
            // shown and 3 to 4 are hidden.
            for (int i = 0; i < contPets.Length; i++)
            {
                if (listCell.Count <= i)
                {
                    CommonCell cell = CommonCell.Create(contPets[i].transform);
                    cell.gameObject.SetActive(false);
                    listCell.Add(cell);
                }

                if (i < this.userFriend.getPets().Count)
                {
                    CommonCell cell = listCell[i];
                    cell.Data = new CommonCellData(this.userFriend.getPets()[i]);
                    cell.gameObject.SetActive(true);
                }
                else
                {
                    listCell[i].gameObject.SetActive(false);
                }
            }
            // getAward splits the award string into parts read by index as gold, gift and box, so
            // it must yield at least three.
            string[] Ars = DataPort.maid.getAward(this.award);
            txt_gold.text = "" + Func.NumbStr2String(Ars[0]);
            txt_gift.text = "" + Func.NumbStr2String(Ars[1]);
            txt_box.text = "" + Func.NumbStr2String(Ars[2]);

            // A positive delta gets a leading "+", and any other value is shown with its own sign.
            // Both forms are red. For example, subGold "1200" appends " +" and the formatted
            // number.
            if (!subGold.Equals("0"))
            {
                var subGoldV = Func.str2NumberInt(this.subGold);

                if (subGoldV > 0)
                {
                    this.txt_gold.text += "<color=#ff0000> +" + Func.NumbStr2String(this.subGold) + "</color>";
                }
                else
                {
                    this.txt_gold.text += "<color=#ff0000> " + Func.NumbStr2String(this.subGold) + "</color>";
                }
            }

            if (!subGift.Equals("0"))
            {
                var subGoldV = Func.str2NumberInt(this.subGift);

                if (subGoldV > 0)
                {
                    this.txt_gift.text += "<color=#ff0000> +" + Func.NumbStr2String(this.subGift) + "</color>";
                }
                else
                {
                    this.txt_gift.text += "<color=#ff0000> " + Func.NumbStr2String(this.subGift) + "</color>";
                }
            }

            if (!subBox.Equals("0"))
            {
                var subGoldV = Func.str2NumberInt(this.subBox);

                if (subGoldV > 0)
                {
                    this.txt_box.text += "<color=#ff0000> +" + Func.NumbStr2String(this.subBox) + "</color>";
                }
                else
                {
                    this.txt_box.text += "<color=#ff0000> " + Func.NumbStr2String(this.subBox) + "</color>";
                }
            }
        }

        //攻击
        public void onClickFight()
        {
            // GoFight is called directly only when StartFightCheckFormation returns false. When it
            // returns true, it has been given ClickFormat and GoFight as callbacks.
            if (DataPort.pet.StartFightCheckFormation(FormationType.MAID, ClickFormat, GoFight))
            {
                return;
            }
            GoFight();
        }

        /// <summary>
        /// Closes this tip before opening the formation view through PanelMaidOut.instance, so that
        /// panel must exist at this point.
        /// </summary>
        private void ClickFormat()
        {
            OnClickClose();
            PanelMaidOut.instance.onClickFormat();
        }

        private void GoFight()
        {
            if (!PanelMaidOut.isCanFight())
            {
                return;
            }
            // Requests less than 6 server seconds after the last sent one are refused with a tip.
            // currTime changes only when a request is actually sent: after a send at 100, a click
            // at 104 shows the tip and a click at 106 sends.
            if (Singleton.Instance.curServerTime - this.currTime < 6)
            {
                DataPort.tip.ViewSys(Language.Get("beginner36"));
                return;
            }
            currTime = Singleton.Instance.curServerTime;

            JsonData json = new JsonData();
            json["ouid"] = oid;
            SocketController.api("Maid.MaidFightStart", json, MaidFightStartCB);
        }

        /// <summary>
        /// outnum defaults to 0 when it is absent. All entries of players feed a single
        /// FightPlayerVO. Without players, a tip is shown and no battle loads.
        /// </summary>
        private void MaidFightStartCB(JsonData obj)
        {
            int outTime = 0;
            if (obj.Contains("outnum"))
            {
                outTime = (int)obj["outnum"];
            }
            FightPlayerVO enemyVO = null;
            if (obj.Contains("players"))
            {
                JsonData jsData = obj["players"];
                enemyVO = new FightPlayerVO();
                for (int i = 0; i < jsData.Count; i++)
                {
                    enemyVO.SetData(jsData[i], FightStartTypeEnum.Maid);
                }
            }

            if (enemyVO == null)
            {
                DataPort.tip.ViewSys(Language.Get("maid38"));
                return;
            }
            FightStartMaid vo = new FightStartMaid();
            vo.pets = DataPort.pet.GetUserPetsInPosition(FormationType.MAID);
            vo.pauseTitle = Language.Get("maid39");
            vo.mName = DataPort.user.data.name;
            // The enemy's name and fight value come from the SnatchMaid reply held in userFriend,
            // not from this fight reply.
            vo.enemyFight = this.userFriend.fight;
            vo.eName = this.userFriend.name;
            User_ride ride = DataPort.ride.GetUserRidesInMaid();
            // rid is 0 when no ride is assigned to the maid.
            vo.rid = ride != null ? ride.BaseRide.id : 0;
            vo.enemy = enemyVO.listUserPets;
            vo.myFight = (int)myPower;
            vo.outNum = outTime;
            GameInfo.LoadBattleScene(vo);
        }

        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "MaidTipKill", ViewState.Hide);
        }
        /// <summary>
        /// Clears each cell and then the list. Setting it to null makes a later updataUI build
        /// fresh cells.
        /// </summary>
        void OnDestroy()
        {
            if (listCell != null)
            {
                for (int i = 0; i < this.listCell.Count; i++)
                {
                    this.listCell[i].Clear();
                }
                this.listCell.Clear();
            }
            this.listCell = null;
        }
    }

}
