/*
 * Draws one maid head cell from base data plus the player's record for that maid, and selects that
 * maid on click. With no record, the icon is greyed and locked. With a record at level 1 or above,
 * the lock is replaced by the level text. A red mark shows when the record's level is below 1. The
 * highlight compares against the panel's current maid, so PanelMaid.instance and its currVo must
 * be set.
 */
using System;

namespace Maid {
    using M;
    using UnityEngine;
    using TMPro;
    using UnityEngine.UI;

    public class CellHeadRes : MonoBehaviour {

        [SerializeField]
        private Image img;
        [SerializeField]
        private Image imgLock;
        [SerializeField]
        private TextMeshProUGUI txt_lv;
        [SerializeField]
        private Image select;
        [SerializeField]
        private Image imgRed;

        private User_maid voUser;
        private Base_maid voBase;

        private Action updataFunc;

        void Awake() {
        }

        // Use this for initialization
        void Start() {

        }

        public void setData(Base_maid _vo, Action _updataFunc)
        {
            updataFunc = _updataFunc;
            this.voBase = _vo;
            // Null base data stores the callback but leaves the visuals unchanged.
            if(voBase == null) {
                return;
            }
            voUser = DataPort.maid.GetDataBuyBaseID(_vo.id);
            updataUI();
        }

        void updataUI() {
            img.sprite = DataPort.func.IconHeadMaid(voBase.id.ToString());
            imgLock.gameObject.SetActive(true);
            imgRed.gameObject.SetActive(false);
            txt_lv.gameObject.SetActive(false);
            if (PanelMaid.instance.currVo.baseData.id == voBase.id)
            {
                select.gameObject.SetActive(true);
            }
            else {
                select.gameObject.SetActive(false);
            }

            if (voUser == null) {
                Func.SetGrey(img.gameObject, true, true, false);
                return;
            }
            if (voUser.lv >= 1) {
                imgLock.gameObject.SetActive(false);
            }
            Func.SetGrey(img.gameObject, false, true, false);
            // The level text shows exactly when the lock is hidden, which means level 1 or above.
            txt_lv.gameObject.SetActive(!imgLock.gameObject.activeSelf);
            txt_lv.text = Language.Get(213, voUser.lv.ToString());

            imgRed.gameObject.SetActive(voUser.lv < 1);
        }


        /// <summary>
        /// With no record, a message shows and nothing is selected. Otherwise the select event
        /// fires, the list refresh callback runs, and then the panel's list button handler runs.
        /// </summary>
        public void onClick()
        {
            if (voUser == null)
            {
                DataPort.tip.ViewSys(Language.Get(31027));
                return;
            }
            if (MaidMain.instance.EventSelectMaidUI != null)
            {
                MaidMain.instance.EventSelectMaidUI(voUser);
            }
            if (updataFunc != null)
            {
                updataFunc();
            }
            PanelMaid.instance.onClickListBtn();

        }
    }
}
