/*
 * Shows the spar and gift costs for unlocking a maid and handles the two unlock buttons. Each
 * click checks the user's balance first. It then sends the maid id to MaidMain with type 1 for
 * spar or 0 for gift, and OpenCB plays feedback from the response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Maid;

namespace Maid
{
	public class MaidUnLockBtns : MonoBehaviour
	{
		[SerializeField] Text txt_unLockSpar;
		[SerializeField] Text txt_unLockGift;
		
		User_maid vo;

		// Use this for initialization
		void Start()
		{

		}

		public void setData(User_maid _vo)
		{
			vo = _vo;
			updateUI();
		}

		void updateUI()
		{
			txt_unLockSpar.text = Language.Get("MT5", vo.baseData.spar.ToString());
			txt_unLockGift.text = Language.Get("MT5", vo.baseData.openGift.ToString());
		}

		public void onClickUnLock(bool isSpar)
		{
			if (isSpar)
			{
				// Too little spar opens the charge prompt and skips the request.
				if (vo.baseData.spar > DataPort.user.data.spar)
				{
					DataPort.tip.ViewAnswerGo(Language.Get("NULLSPAR"), Language.Get("119"), delegate ()
					{
						MainController.OpenUI("Charge");
					});
					return;
				}

				MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 1, OpenCB);
			}
			else
			{
				// Too few gifts shows a tip, a gift source and the MaidNoGift guide step instead
				// of sending.
				if (vo.baseData.openGift > DataPort.user.data.gift)
				{
					DataPort.tip.ViewSys(Language.Get("MT6"));
					DataPort.tip.ViewGetWayTo("gift");
					WeakTip.onClickBtnNext(this.gameObject, "MaidNoGift");
					return;
				}

				WeakTip.onClickBtnNext(this.gameObject, "MaidUnLockGift");
				MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 0, OpenCB);
			}
		}

		void OpenCB(LitJson.JsonData obj)
		{
			// The unlock tip appears only when the response carries an unlock flag set to true and
			// the maid's level is at least 1.
			if (((IDictionary)obj).Contains("unlock"))
			{
				bool unlock = (bool)obj["unlock"];
				if (unlock && vo.lv >= 1)
				{
					DataPort.tip.ViewSys(Language.Get("MT14"));
				}
			}
			PanelMaid.instance.playLove();
			if (Proxy_BZHW.modelSingel != null)
			{
                Proxy_BZHW.modelSingel.PlayBuyAction("tap_head");
            }

			if (PanelMaid.instance)
			{
				PanelMaid.instance.showExpEff(obj);
			}
		}
	}
}
