/*
 * Shows the rewards of one finished travel of a maid and lets the player claim them. OnBeforEnter
 * takes the maid from the view pipeline, and updataUI counts her finished travels. It closes the
 * view when none remain; otherwise it shows how many remain beyond this one, the travel's heading,
 * and its gold, gift and box rewards. The claim button works in two steps tracked by isBack: the
 * first press sends Maid.GetAward and opens the boxes, and the next press refreshes the button and
 * the display for the next finished travel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using M;
using M.Common;
using TowerUI;
using UnityEngine;
using UnityEngine.UI;

namespace Maid
{
    public class MaidTipOutGet : MonoBehaviour
    {
        [SerializeField] private Text txt_gold;
        [SerializeField] private Text txt_gift;
        [SerializeField] private GameObject tipTopObj;
        [SerializeField] private Text txt_tipTop;
        [SerializeField] private Text txt_tip;
        [SerializeField] private BoxViewCell boxCell;
        [SerializeField] private Button btnGet;
        [SerializeField] private TMPro.TextMeshProUGUI btnGetTxt;
        [SerializeField] private AudioClip clipOpenBox;

        private int num;
        private List<User_maidTravel> listTravel;
        private User_maid vo;
        /// <summary>
        /// The travel on display, chosen again by getOneSmallTravel on each refresh.
        /// </summary>
        private User_maidTravel travel;
        /// <summary>
        /// True from a claim reply until the next button press; it switches onClickOpenAll from
        /// claiming to refreshing.
        /// </summary>
        private bool isBack;

        void Start()
        {
        }

        public void OnBeforEnter()
        {
            btnGetTxt.text = Language.Get(31056);
            object tempVo = UIViewPipeline.Get("MaidTipOutGet");
            // A null entry makes updataUI return without touching the labels.
            vo = (User_maid)tempVo;
            updataUI();
        }

        public void updataUI()
        {
            if (vo == null)
            {
                return;
            }
            int travleNum = DataPort.maid.getNumTravel(vo);
            int overNum = DataPort.maid.getNumTravelOver(travleNum);
            // With no finished travel left there is nothing to claim, so the view hides itself.
            if (overNum<1)
            {
                OnClickClose();
                return;
            }
            // The tip counts the travels left after this one: overNum 3 shows 2, and overNum 1
            // shows nothing.
            if (overNum-1<1)
            {
                txt_tip.text = string.Empty;
            }
            else
            {
                txt_tip.text = Language.Get(31057, new []{(overNum-1).ToString()});
            }
            travel = DataPort.maid.getOneSmallTravel();
            // A null or empty name falls back to a generic heading; both paths show the heading
            // object.
            if (travel.name!=null&&!travel.name.Equals(string.Empty))
            {
                txt_tipTop.text =Language.Get(31058, new string[] { travel.name });
                tipTopObj.gameObject.SetActive(true);
            }
            else
            {
                txt_tipTop.text =Language.Get(31059);
                tipTopObj.gameObject.SetActive(true);
            }
            // The reward array is read by position: 0 is gold, 1 is gift and 3 is box; index 2 is
            // not read here.
            string[] prize = DataPort.maid.getAward(travel.award);
            txt_gold.text = Func.Obj2StringNumber(prize[0]);
            txt_gift.text = Func.Obj2StringNumber(prize[1]);
            string box = prize[3];
            // '|' becomes ',' before boxCell.setData, so "a|b" is passed as "a,b".
            box=box.Replace('|', ',');
            boxCell.setData(box);
        }

        /// <summary>
        /// Uses the same count rule as updataUI, but disables the button instead of closing when
        /// nothing is left.
        /// </summary>
        private void updataBtn()
        {
            int travleNum = DataPort.maid.getNumTravel(vo);
            int overNum = DataPort.maid.getNumTravelOver(travleNum);

            btnGetTxt.text = Language.Get(31056);
            if (overNum < 1)
            {
                btnGet.interactable = false;
                txt_tip.text = string.Empty;
            }
            else if (overNum - 1 < 1)
            {
                btnGet.interactable = true;
                txt_tip.text = string.Empty;
            }
            else
            {
                btnGet.interactable = true;
                txt_tip.text = Language.Get(31057, new[] {(overNum - 1).ToString()});
            }
        }

        public void onClickOpenAll()
        {
            if (isBack)
            {
                updataBtn();
                updataUI();
                isBack = false;
                return;
            }
            // Disabled until the GetAward reply, so repeated presses send no second request.
            btnGet.interactable = false;
            SocketController.api("Maid.GetAward", new JsonData(), GetAward, true);
        }

        private void GetAward(JsonData obj)
        {
            SoundManager.I.PlayKeySound2D(clipOpenBox);
            boxCell.OnClickOpenAll();
            btnGet.interactable = true;
            // The next press refreshes the display instead of claiming again.
            isBack = true;
            int travleNum = DataPort.maid.getNumTravel(vo);
            int overNum = DataPort.maid.getNumTravelOver(travleNum);
            // The label depends on whether finished travels remain, counted from DataPort after
            // the reply.
            if (overNum < 1)
            {
                btnGetTxt.text = Language.Get(2);
            }
            else
            {
                btnGetTxt.text = Language.Get(31060);
            }
        }

        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "MaidTipOutGet", ViewState.Hide);
        }

    }
}
