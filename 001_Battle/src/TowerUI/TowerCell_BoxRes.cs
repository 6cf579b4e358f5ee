/*
 * Shows one box in one of three states, chosen from the TowerBoxResVo flags: a closed box with its
 * idle animation, the opening animation, or the reward cell inside cont. The reward CommonCell is
 * created once, then reused by assigning new data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TowerUI
{
    //死塔 宝箱奖励
    public class TowerCell_BoxRes : MonoBehaviour
    {
        [SerializeField]
        GameObject cont;
        [SerializeField]
        MaidBoxEffAnim boxAnim;

        CommonCell cell;
        TowerBoxResVo vo;

        void Start()
        {

        }

        public void setData(TowerBoxResVo _vo)
        {
            vo = _vo;
            updataUI();
        }

        private void updataUI()
        {
            if(cell == null)
            {
                cell = CommonCell.Create(cont.transform, new CommonCellData(vo.award));
            }
            else
            {
                cell.Data = new CommonCellData(vo.award);
            }
            // isPlayAnim triggers the animation once. isPlayAnimed then blocks a replay on later
            // refreshes.
            if (vo.isPlayAnim && !vo.isPlayAnimed)
            {
                playOpenAnim();
                vo.isPlayAnim = false;
                vo.isPlayAnimed = true;
            }
            else if (vo.isOpened)
            {
                boxAnim.gameObject.SetActive(false);
                cont.gameObject.SetActive(true);
            }
            else
            {
                boxAnim.gameObject.SetActive(true);
                boxAnim.playNormal();
                cont.gameObject.SetActive(false);
            }
        }

        public void playOpenAnim()
        {
            boxAnim.gameObject.SetActive(true);
            // updataUI is passed to playOpen as its callback. The flags set below send that later
            // refresh to the opened branch, which shows the reward.
            boxAnim.playOpen(updataUI);

            vo.isOpened = true;
            vo.isPlayAnimed = true;
        }

        public void onClickOpen()
        {
            // Boxes that are already open or already animated ignore clicks.
            if (vo.isOpened || vo.isPlayAnimed)
            {
                return;
            }
            playOpenAnim();
        }

        private void OnDestroy()
        {
            if(cell != null)
            {
                cell.Clear();
            }
            cell = null;
        }
    }

}
