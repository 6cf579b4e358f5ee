/*
 * Renders one pet row for the TowerD formation screen, either as the player's own pet or, when the
 * row's VO is flagged as a mercenary, as a guild mercenary. setData stores the VO; drawing waits
 * until Start has run, and after that each setData redraws at once. Clicking the icon runs a set
 * of checks and then asks TowerDVoManage.instance to move the pet into or out of the formation.
 * The revive button opens an item-use dialog whose confirm sends a purify request for the pet to
 * the server.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

namespace TowerD {
    public class TowerDCellPet : MonoBehaviour {
        [SerializeField]
        private Transform icoCont;
        [SerializeField]
        private TextMeshProUGUI txt_power;
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private SlideHPTip slide;
        [SerializeField]
        private GameObject noFightTip;
        [SerializeField]
        private GameObject btnReset;
        [SerializeField]
        private GameObject isOutImg;

        /// <summary>
        /// Own pet taken from voT.pvo; the mercenary path reads voT.soldiers and voT.pvo instead.
        /// </summary>
        private User_pet pvo;
        private CommonCell cell;
        private TowerDPetVO voT;

        /// <summary>
        /// Stays true until Start runs, so setData calls made before then only store data, and
        /// Start draws once.
        /// </summary>
        private bool isAwake = true;
        /// <summary>
        /// Set when the mercenary path greys the whole object, so a later redraw of this reused row
        /// knows to undo the grey.
        /// </summary>
        private bool isGreyAll = false;

        private void Start() {
            isAwake = false;
            if (voT != null && voT.isSoldiers) {
                updataUI_Mearc();
            } else {
                updataUI();
            }
        }

        public void setData(TowerDPetVO _vo) {
            voT = _vo;
            pvo = voT.pvo;
            if (isAwake) return;
            if (voT.isSoldiers) {
                updataUI_Mearc();
            } else {
                updataUI();
            }
        }

        private void updataUI() {
            if (pvo == null) return;

            // Undoes a whole-object grey left from an earlier mercenary redraw of this row.
            if (isGreyAll) {
                Func.SetGrey(gameObject, false);
            }
            txt_name.text = pvo.BasePet.name;
            txt_power.text = "" + Func.Obj2StringNumber(pvo.FightPower);
            // This visibility is overridden below by the iserode check.
            btnReset.gameObject.SetActive(true);
            slide.SetBlood(0, pvo.BasePet);
            CommonCellData data = new CommonCellData(pvo);
            if (cell == null) {
                cell = CommonCell.Create(icoCont);
            }
            cell.onPointerClick = onClickCell;
            cell.Data = data;
            cell.setGrey(false);
            // positionDespair above zero means the pet holds a formation slot, so the deployed
            // marker is shown.
            isOutImg.gameObject.SetActive(voT.positionDespair>0);
            noFightTip.gameObject.SetActive(false);
            // An eroded pet gets the reset button and a greyed icon.
            if (pvo.iserode) {
                btnReset.gameObject.SetActive(true);
                cell.setGrey(true);
            } else {
                btnReset.gameObject.SetActive(false);
                cell.setGrey(false);
            }
            // Once purifynum reaches the configured cap, the reset button stays visible but is
            // greyed.
            if (pvo.purifynum >= DataPort.BaseInit.purifynum) {
                Func.SetGrey(btnReset, true);
            } else {
                Func.SetGrey(btnReset, false);
            }
        }

        private void updataUI_Mearc() {
            if (voT.soldiers == null) return;
            txt_name.text = voT.soldiers.name;
            // Mercenary power and name come from the soldiers record, not from the pet's own data.
            txt_power.text = "" + Func.Obj2StringNumber(voT.soldiers.fight);
            slide.SetBlood(0, voT.pvo.BasePet);
            // The icon is built from the base pet, then grow and lv are replaced with the
            // mercenary's values.
            CommonCellData data = new CommonCellData(voT.pvo.BasePet);
            data.grow = voT.soldiers.grow;
            data.lv = voT.soldiers.lv;
            if (cell == null) {
                cell = CommonCell.Create(icoCont);
            }
            cell.onPointerClick = onClickCell;
            cell.Data = data;
            cell.setGrey(false);
            isOutImg.gameObject.SetActive(voT.positionDespair > 0);
            btnReset.gameObject.SetActive(false);
            User_guild_mercenary my = DataPort.guild.GetMercenaryMy();
            // A mercenary whose uid the player's mercenary record already counts as used is shown
            // with the no-fight tip, the whole row greyed and the name blanked.
            if (my != null && my.useSoldiersBuyUid(voT.soldiers.uid)) {
                noFightTip.gameObject.SetActive(true);
                Func.SetGrey(gameObject, true);
                isGreyAll = true;
                txt_name.text = string.Empty;
            } else {
                noFightTip.gameObject.SetActive(false);
                if (isGreyAll) {
                    Func.SetGrey(gameObject, false);
                }
            }
        }

        public void onClickRevive() {
            // No action once purifynum has reached the cap; this matches the greyed reset button.
            if (pvo.purifynum >= DataPort.BaseInit.purifynum) {
                return;
            }
            // The second ':'-separated field of BaseInit.purify is parsed as the required item
            // count. If the player owns fewer, a purchase prompt for that count opens instead of
            // the dialog.
            if (DataPort.item.GetUserHasNum(DataPort.BaseInit.purify) < int.Parse(DataPort.BaseInit.purify.ToArray(':', true, true)[1])) {
                DataPort.towerDespair.tipBuy(int.Parse(DataPort.BaseInit.purify.ToArray(':', true, true)[1]));
                return;
            }
            TipItemUseVo t = new TipItemUseVo();
            t.title2 = Language.Get(52028);
            t.num = int.Parse(DataPort.BaseInit.purify.ToArray(':', true, true)[1]);
            t.hasNum = DataPort.item.GetUserHasNum(DataPort.BaseInit.purify);
            CommonCellData data = new CommonCellData(DataPort.BaseInit.purify);
            t.info = Language.Get(52029);
            // Confirming the dialog calls ReviveAPI.
            t.onEnter = ReviveAPI;
            t.btnLowNumGrey = true;
            t.award = DataPort.BaseInit.purify;
            DataPort.tip.ViewItemUse(t);
        }

        private void ReviveAPI() {
            LitJson.JsonData jd = new LitJson.JsonData();
            jd["pid"] = pvo.pid;
            // Sends the pet's pid to "Despair.purifyHero".
            SocketController.api("Despair.purifyHero", jd, ReviveCB, true);
        }
        private void ReviveCB(LitJson.JsonData jd) {
        }

        public void onClickCell(CommonCell _cell) {
            onClickUpFormat();
        }

        public void onClickUpFormat() {
            if (voT.isSoldiers) {//佣兵
                User_guild_mercenary my = DataPort.guild.GetMercenaryMy();
                // Refused when there is no mercenary record or its usenum has reached zero.
                if (my == null || my.usenum <= 0) {
                    DataPort.tip.ViewSys(Language.Get(52025), false);//已达上架兽灵佣兵武将数量上限
                    return;
                }
                if (my.useSoldiersBuyUid(voT.soldiers.uid)) {
                    DataPort.tip.ViewSys(Language.Get(52026), false);//同一兽灵佣兵只能上阵一次
                    return;
                }
                // A mercenary that is not yet placed is refused if the formation already holds any
                // mercenary, so at most one mercenary can be deployed.
                if (voT.positionDespair == 0) {
                    TowerDPetVO moCha = TowerDVoManage.instance.GetListPetPositionVO().Find((TowerDPetVO p) => { return p.isSoldiers; });
                    if (moCha != null) {
                        DataPort.tip.ViewSys(Language.Get(52027), false);//当前编队中存在兽灵佣兵
                        return;
                    }
                }
            } else {
                // Clicks on an eroded own pet are ignored without a message.
                if (voT.pvo.iserode) {
                    return;
                }
            }
            // Toggles the pet: it is placed in the formation if absent and removed if present.
            TowerDVoManage.instance.setPetFormatUpDown(voT);
        }


        /// <summary>
        /// Releases the pooled icon cell so it is not kept after this row is destroyed.
        /// </summary>
        private void OnDestroy() {
            if (cell != null) {
                cell.Clear();
            }
            cell = null;
        }
    }
}
