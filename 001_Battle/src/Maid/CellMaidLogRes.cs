/*
 * Shows one snatch log entry: who took resources, how long ago, and the gold, gift and box amounts
 * lost. Each amount's icon shows only when that amount is not zero. Clicking kill checks the
 * remaining allowance for the player's VIP tier before it opens the kill tip for the entry's user
 * id.
 */
using System;

namespace Maid {
    using M;
    using UnityEngine;
    using UnityEngine.UI;

    public class CellMaidLogRes : MonoBehaviour {

        [SerializeField]
        private GameObject gold;
        [SerializeField]
        private GameObject gift;
        [SerializeField]
        private GameObject box;

        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private Text txt_gold;
        [SerializeField]
        private Text txt_gift;
        [SerializeField]
        private Text txt_box;

        private User_maidSnatchLog vo;

        // Use this for initialization
        void Start() {

        }

        public void setData(User_maidSnatchLog _vo)
        {
            txt_gold.text = string.Empty;
            txt_gift.text = string.Empty;
            txt_box.text = string.Empty;
            txt_name.text = string.Empty;
            vo = _vo;

            updataUI();
        }

        void updataUI()
        {
            // Elapsed seconds are server time minus the log time, formatted in the "about" style.
            int timer = Singleton.Instance.curServerTime - vo.time;
            txt_name.text = Language.Get(31028, vo.name) + "(" + Func.dateFormat("about", timer, false, true) + ")";

            // getAward must return at least three numeric parts, in the order gold, gift, box, or
            // int.Parse throws. Each amount shows with a leading minus; for example, 300 shows as
            // -300.
            string[] _arr = DataPort.maid.getAward(vo.award);
            int itemGold = int.Parse(_arr[0]);
            int item2 = int.Parse(_arr[1]);
            int item3 = int.Parse(_arr[2]);
            gold.SetActive(itemGold != 0);
            gift.SetActive(item2 != 0);
            box.SetActive(item3 != 0);
            txt_gold.text = "-" + itemGold;
            txt_gift.text = "-" + item2;
            txt_box.text = "-" + item3;
        }

        public void OnClickKill()
        {
            var vipVo = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            // Blocks only when the VIP headoff allowance minus the used count is exactly zero.
            if (vipVo.headoff - DataPort.user.data.headoffNum == 0)
            {
                DataPort.tip.ViewSys(Language.Get(31017));
                return;
            }

            MaidTipManage.instance.ShowKill(vo.ouid);
        }
    }
}
