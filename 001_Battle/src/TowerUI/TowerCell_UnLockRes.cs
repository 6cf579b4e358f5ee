/*
 * Shows one unlock-reward row of the tower: the floor label, a marker when the floor's reward
 * counts as claimed, and the reward items. Ride unlocks are listed first and tagged with a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TowerUI
{
    //死塔 解锁奖励

    public class TowerCell_UnLockRes : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI txt_layer;
        [SerializeField]
        private CellItemList itemList;
        [SerializeField]
        private GameObject getImg;

        private Base_copyActivityTower vo;

        //骑乘坐骑个数
        private int rideLength = -1;
        void Start()
        {

        }

        public void setData(Base_copyActivityTower _vo)
        {
            vo = _vo;
            updataUI();
        }

        private void updataUI()
        {
            if(vo == null)
            {
                return;
            }
            txt_layer.text = Language.Get(27026, vo.layer.ToString());

            //领取判断
            var user = DataPort.tower.getCurrLayer();
            // Floors below the player's current floor count as claimed. Floor 100 counts only when
            // the player is on floor 100 and isPass is set. At floor 30, floors 10 and 20 show the
            // marker and floor 30 does not.
            if (user != null && (vo.layer < user.layer || (vo.layer == 100 && user.layer == 100 && user.isPass == true)))  //如果基础表层数小于当前层数或者塔已经通了，则是领取状态
            {
                getImg.gameObject.SetActive(true);
            }
            else
            {
                getImg.gameObject.SetActive(false);
            }

            //骑乘解锁奖励
            string award = vo.intervalAward;
            // Ride entries from openRide go before intervalAward, and rideLength counts them:
            // openRide "a,b" gives rideLength 2. It stays -1 when there are none.
            rideLength = -1;
            if (vo.openRide != null && vo.openRide != string.Empty)
            {
                string[] list = vo.openRide.ToArray(',', true, true);
                rideLength = list.Length;
                award =  vo.openRide + "," + award;
            }
            itemList.setData(award, ',', true, true, true);
            itemList.newObjCB = updataCommCell;
        }


        public void updataCommCell(GameObject obj, CommonCell cell, int i)
        {
            cell.transform.SetParent(obj.transform.Find("cont").transform, false);
            TextMeshProUGUI txt_tips = obj.transform.Find("txt_tip").GetComponent<TextMeshProUGUI>();
            // Each item is moved into the row's "cont" child. The "txt_tip" child shows only for
            // indexes below rideLength, which are the ride entries; with rideLength 2, items 0 and
            // 1 get the tip.
            if(rideLength != -1 && i < rideLength){
                txt_tips.gameObject.SetActive(true);
            }else
            {
                txt_tips.gameObject.SetActive(false);
            }
        }
    }

}
