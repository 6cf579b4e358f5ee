/*
 * Drives the training panel for one maid. setData caches the maid record, the VIP row for the
 * user's VIP level and the maid-other config row, then redraws the three training options.
 * updataTest first chooses, for each option, between showing the remaining free count and the spar
 * cost. setBtnsStatus then overrides parts of that for options whose VIP threshold is not met, so
 * the two must run in that order. Click handlers check the user's spar or gift balance before
 * passing the maid id and a training type code to MaidMain, and giftCB reacts to the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Maid;

namespace Maid
{
	public class MaidTrainBtns : MonoBehaviour
	{
		[SerializeField] GameObject TrainLian;
		[SerializeField] GameObject TrainHight;
		[SerializeField] GameObject TrainGift;
		[SerializeField] GameObject btnTrainLian;
		[SerializeField] GameObject btnTrainLianDisable;
		[SerializeField] GameObject btnTrainHight;
		[SerializeField] GameObject btnTrainHightDisable;

		[SerializeField] Text TxtTrainLianTip;
		[SerializeField] Text TxtTrainHightTip;
		[SerializeField] Text TxtTrainGiftTip;
		[SerializeField] GameObject TrainLianTipSpar;
		[SerializeField] GameObject TrainHightTipSpar;

		[SerializeField] Text TxtTrainLianSpar;
		[SerializeField] Text TxtTrainHightSpar;

		/// <summary>
		/// These counts are only formatted into the MT4 labels here.
		/// </summary>
		int normalTimes = 20;
		int hightTimes = 40;
		int giftTimes = 10;
		Base_vip vip;
		User_maid vo;

		[SerializeField] TMPro.TextMeshProUGUI txtTrainForGift;

        private Base_maidOther maidOther;

		// Use this for initialization
		void Start()
		{

		}

		public void setData(User_maid _vo)
		{
			vo = _vo;
			// A maid already at or above its base max level has nothing left to train, so the
			// whole button group is hidden and no data is loaded.
			if(vo != null && vo.lv >= vo.baseData.max)
            {
				this.gameObject.SetActive(false);
				return;
            }

			// The maid-other config row is read from the local DB once and then reused across
			// later setData calls.
			if(maidOther == null)
            {
				maidOther = DB.DBManager.I.DBH.SelectFirstDB<Base_maidOther>("base_maid_other", "1");
            }
            
			// The VIP row is re-read on every call, so a changed VIP level is picked up on the
			// next setData.
			vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
			updateUI();
		}
		void updateUI()
		{
			updataTest();
			setBtnsStatus();
			UpdateRedMessage();
		}

		void UpdateRedMessage()
        {
			DataPort.redMessage.UpdateMessageByName("maid/forGift");
		}

        void updataTest()
        {
            // While the used count is below the VIP allowance, the free-count tip is shown; once
            // it reaches the allowance, the spar cost text and icon take its place.
            if (DataPort.user.data.conNum < vip.conNum)  /// 训练等级信息 TrainLian
            {
                TxtTrainLianTip.gameObject.SetActive(true);
                TxtTrainLianSpar.gameObject.SetActive(false);
                TrainLianTipSpar.gameObject.SetActive(false);
            }
            else
            {
                TxtTrainLianTip.gameObject.SetActive(false);
                TxtTrainLianSpar.gameObject.SetActive(true);
                TrainLianTipSpar.gameObject.SetActive(true);
            }

            if (DataPort.user.data.highNum < vip.highLv)  /// 训练等级信息 TrainHight
            {
                TxtTrainHightTip.gameObject.SetActive(true);
                TxtTrainHightSpar.gameObject.SetActive(false);
                TrainHightTipSpar.gameObject.SetActive(false);
            }
            else
            {
                TxtTrainHightTip.gameObject.SetActive(false);
                TxtTrainHightSpar.gameObject.SetActive(true);
                TrainHightTipSpar.gameObject.SetActive(true);
            }

            // Remaining free uses are clamped at zero for display. For example, an allowance of 5
            // with 3 used gives "2/5", and 7 used gives "0/5".
            int HightNum = vip.highLv - DataPort.user.data.highNum;
            int LianNum = vip.conNum - DataPort.user.data.conNum;
            TxtTrainHightTip.text = Language.Get("MT7") + (HightNum < 0 ? 0 : HightNum).ToString() + "/" + vip.highLv;
            TxtTrainLianTip.text = Language.Get("MT7") + (LianNum < 0 ? 0 : LianNum).ToString() + "/" + vip.conNum;

            // These labels are reset to the normal size on every refresh because setBtnsStatus
            // enlarges them to 30 when it reuses them for the locked message.
            TxtTrainLianSpar.fontSize = 26;
            TxtTrainHightSpar.fontSize = 26;

            TxtTrainLianSpar.text = Language.Get("MT4", hightTimes.ToString()) + " " + vo.baseData.conSpar;
            TxtTrainHightSpar.text = Language.Get("MT4", normalTimes.ToString()) + " " + vo.baseData.highSpar;
            TxtTrainGiftTip.text = Language.Get("MT5", vo.baseData.giftNum.ToString());
        }

        void setBtnsStatus()
		{
            // The Lian row appears only from openHigh upward, and its button stays disabled and
            // grey until the VIP level also reaches openCon.
            if (DataPort.user.data.vip >= maidOther.openHigh) /// 判断训练等级（条件不满足不显示此按钮）
            {
                TrainLian.gameObject.SetActive(true);
                if (DataPort.user.data.vip < maidOther.openCon)
                {
                    TrainLianTipSpar.gameObject.SetActive(false);

                    TxtTrainLianSpar.fontSize = 30;
                    // The spar label is reused to show the required VIP level, replacing the cost
                    // text set in updataTest.
                    TxtTrainLianSpar.text = Language.Get("MT1", maidOther.openCon.ToString());

                    btnTrainLian.gameObject.SetActive(false);
                    btnTrainLianDisable.gameObject.SetActive(true);
                    Func.SetGrey(btnTrainLianDisable.gameObject, true);
                }
                else
                {
                    btnTrainLian.gameObject.SetActive(true);
                    btnTrainLianDisable.gameObject.SetActive(false);
                }
            }
            else
            {
                TrainLian.gameObject.SetActive(false);
            }


            // The Hight row is visible for any VIP above 0 but only usable from openHigh. Below
            // that, the greyed disabled button and the level requirement are shown.
            if (DataPort.user.data.vip > 0) /// 训练等级大于0  (显示按钮)   小于0 不显示
            {
                TrainHight.gameObject.SetActive(true);
                if (DataPort.user.data.vip >= maidOther.openHigh)
                {
                    btnTrainHight.gameObject.SetActive(true);
                    btnTrainHightDisable.gameObject.SetActive(false);
                }
                else
                {	///中间没满足时显示相关状态
                    TrainHightTipSpar.gameObject.SetActive(false);
                    TxtTrainHightSpar.fontSize = 30;
                    TxtTrainHightSpar.text = Language.Get("MT1", maidOther.openHigh.ToString());

                    btnTrainHight.gameObject.SetActive(false);
                    btnTrainHightDisable.gameObject.SetActive(true);
                    Func.SetGrey(btnTrainHightDisable.gameObject, true);
                }
            }
            else
            {
                TrainHight.gameObject.SetActive(false);
            }



            if (vo != null && vo.baseData != null)
			{
				txtTrainForGift.text = Language.Get("MT4", giftTimes.ToString());
			}
		}

		public void onClickTrainLian()
		{
			// Spar is checked only once the free allowance is used up. If the cost exceeds the
			// balance, a dialog offers the Charge UI and no request is sent.
			if (DataPort.user.data.conNum >= vip.conNum && vo.baseData.conSpar > DataPort.user.data.spar)
			{
				DataPort.tip.ViewAnswerGo(Language.Get("NULLSPAR"), Language.Get("119"), delegate ()
				{
					MainController.OpenUI("Charge");
				});
				return;
			}

			// Type code 3 is sent here, 2 for Hight and 1 for the gift option, and giftCB handles
			// the response for all three.
			MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 3, giftCB);
		}

		public void onClickTrainHight()
		{
			if (DataPort.user.data.highNum >= vip.highLv && vo.baseData.highSpar > DataPort.user.data.spar)
			{
				DataPort.tip.ViewAnswerGo(Language.Get("NULLSPAR"), Language.Get("119"), delegate ()
				{
					MainController.OpenUI("Charge");
				});
				return;
			}

			MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 2, giftCB);
		}

		public void onClickTrainGift()
		{
			// Without enough gifts, the user gets a tip, a pointer to where gifts are obtained and
			// the MaidNoGift guide step, and nothing is sent.
			if (vo.baseData.giftNum > DataPort.user.data.gift)
			{
				DataPort.tip.ViewSys(Language.Get("MT6"));
				DataPort.tip.ViewGetWayTo("gift");
				WeakTip.onClickBtnNext(this.gameObject, "MaidNoGift");
				return;
			}

			WeakTip.onClickBtnNext(this.gameObject, "MaidUnLockGift");
			MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 1, giftCB);
		}

		/// <summary>
		/// Plays the exp effect from the response if the maid panel exists, then the head-tap
		/// action if a model is loaded.
		/// </summary>
		private void giftCB(LitJson.JsonData obj)
		{
			if (PanelMaid.instance)
			{
				PanelMaid.instance.showExpEff(obj);
			}
			if (Proxy_BZHW.modelSingel != null)
			{
                Proxy_BZHW.modelSingel.PlayBuyAction("tap_head");
			}
		}

		/// <summary>
		/// Only shows the required VIP level as a tip, and does nothing once the user meets
		/// openCon.
		/// </summary>
		public void onClickTrainLDisable()
        {
            if (DataPort.user.data.vip < maidOther.openCon)
            {
				DataPort.tip.ViewSys(Language.Get("MT3", maidOther.openCon.ToString()));
                return;
            }
        }

		public void onClickTrainHDisable()
		{
            if (DataPort.user.data.vip < maidOther.openHigh)
			{
				DataPort.tip.ViewSys(Language.Get("MT3", maidOther.openHigh.ToString()));
				return;
			}
		}
	}
}
