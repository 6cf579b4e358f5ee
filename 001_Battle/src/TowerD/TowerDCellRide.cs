/*
 * Shows one ride row in the TowerD formation screen: name, level against the max level, skill
 * text, stat bonuses and an icon. It also shows a Fight or Rest button depending on whether the
 * ride is deployed. setData redraws at once. onClickOut passes the ride to TowerDVoManage.instance
 * to toggle its deployment unless the ride is marked used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TowerD {
    public class TowerDCellRide : MonoBehaviour {

        [SerializeField]
        private Transform icoCont;
        [SerializeField]
        private GameObject isOutImg;

        [SerializeField]
        private Text txt_lv;
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private Text txt_pro;
        [SerializeField]
        private Text txt_info;
        [SerializeField]
        private Button btn_Fight;
        [SerializeField]
        private Button btn_Rest;

        private User_ride rvo;

        private CommonCell cell;
        private TowerDRideVO voT;

        private void Awake() {

        }

        /// <summary>
        /// Unlike the pet row, this class draws right away and does not wait for Start.
        /// </summary>
        public void setData(TowerDRideVO _vo) {
            voT = _vo;
            rvo = voT.pvo;
            updataUI();
        }

        private void updataUI() {
            if (rvo == null) return;
            txt_name.text = rvo.BaseRide.name;
            txt_lv.text = Language.Get(27033) + rvo.lv + "/" + rvo.BaseRide.lvMax;
            // A temporary skill object is built from the ride's skillId, and its Info text is used
            // as the description.
            User_skill rskill1 = new User_skill(1, DataPort.user.data.roleId, rvo.BaseRide.skillId, 5);
            txt_info.text = rskill1.Info;
            // Turns literal backslash-n sequences in the text into real line breaks.
            txt_info.text = txt_info.text.Replace("\\n", "\n");
            Property rp = new Property();
            rp.InitValueFromJson(rvo.BaseRide.propertyUp);

            // Stat bonuses come from the ride's propertyUp JSON and are joined with two spaces.
            txt_pro.text = rp.ToStringArray().ToString("  ");

            CommonCellData data = new CommonCellData(rvo);

            if (cell == null) {
                cell = CommonCell.Create(icoCont);
            }
            // The icon click is replaced with a no-op, so only the buttons act on this row.
            cell.onPointerClick = (CommonCell a) => { return; };
            data.num = 0;
            cell.Data = data;
            cell.setGrey(false);
            btn_Rest.gameObject.SetActive(false);
            // Here positionDespair is a bool: true means the ride is deployed. A deployed ride
            // shows Rest, and a ride that is not deployed shows Fight.
            isOutImg.gameObject.SetActive(voT.positionDespair);
            if (voT.positionDespair == false) {
                btn_Fight.gameObject.SetActive(true);
                btn_Rest.gameObject.SetActive(false);
            } else {
                btn_Fight.gameObject.SetActive(false);
                btn_Rest.gameObject.SetActive(true);
            }
            // A used ride hides both buttons and greys its icon, overriding the choice above.
            if (rvo.isUsedB) {
                cell.setGrey(true);
                btn_Fight.gameObject.SetActive(false);
                btn_Rest.gameObject.SetActive(false);
            }
        }

        public void onClickOut() {
            // Used rides cannot be toggled; this matches the hidden buttons.
            if (rvo.isUsedB) {
                return;
            }
            TowerDVoManage.instance.setRideFormatUpDown(voT);
        }

        private void addReviveCB(LitJson.JsonData obj) {
        }

        private void OnDestroy() {
            if (cell != null) {
                cell.Clear();
            }
            cell = null;
        }
    }
}
