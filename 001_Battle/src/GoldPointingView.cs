/*
 * Displays and triggers gold exchanges. Show refreshes the remaining-count text and the spar cost
 * and gold gain of the next exchange from the shared model. UseGoldenNum asks the server for one
 * exchange. UseGoldenNumMax confirms the batch from getSparGold and then sends that count. A reply
 * with awards plays a drop between two marker objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DarkTonic.MasterAudio;

public class GoldPointingView : MonoBehaviour {
	[SerializeField]
	private Text _sparExchangeText;
	[SerializeField]
	private Text _sparText;
	[SerializeField]
	private Text _goldText;
	[SerializeField]
	private GameObject _sparExchange;
	[SerializeField]
	private GameObject _sparNumRunOut;
	[SerializeField]
	private GameObject initPrizePos;
	[SerializeField]
	private GameObject endPrizePos;

	private int[] sparGold;

	public void Show(){
		gameObject.SetActive(true);
		UpdateUseTextShow();
		ShowSparExchangeText();
	}

	private void UpdateUseTextShow(){
		int left = GoldPointingController.goldPointingModel.GoldenTotal - DataPort.user.data.goldenNum;
		string str;
		// A count at or below zero is shown in red, and the exchange button is swapped for the
		// run-out object.
		if(left <= 0){
			str = "<color=red>" + left + "</color>/" + GoldPointingController.goldPointingModel.GoldenTotal;
			_sparExchangeText.text = Language.Get(39001, null, '#') + str;
			_sparExchange.SetActive(false);
			_sparNumRunOut.SetActive(true);
		}else{
			str = left + "/" + GoldPointingController.goldPointingModel.GoldenTotal;
			_sparExchangeText.text = Language.Get(39001, null, '#') + str;
			_sparExchange.SetActive(true);
			_sparNumRunOut.SetActive(false);
		}
	}

	private void ShowSparExchangeText(){
		if(_sparText != null){
			_sparText.text = Func.Obj2StringNumber(GoldPointingController.goldPointingModel.NeedSpar, -1);
		}
		if(_goldText != null){
			_goldText.text = Func.Obj2StringNumber(GoldPointingController.goldPointingModel.GetGold, -1);
		}
	}

	public void UseGoldenNum(){
		// Both exchange buttons do nothing while the model's isRefushFinish is false.
		if(!GoldPointingController.goldPointingModel.isRefushFinish){
			return;
		}
		// Short of spar for the next exchange, the dialog offers to open the Charge panel instead.
		if(DataPort.user.data.spar < GoldPointingController.goldPointingModel.NeedSpar){
			DataPort.tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), () => {
				MainController.OpenUI("Charge", null, null, false);
			}, null);
			return;
		}
		JsonData data = new JsonData();
		data["num"] = 1;
		SocketController.api("GoldPointing.SparExchangeGold", data, SparExchangeGoldCB, true);
	}

	public void UseGoldenNumMax(){
		if(!GoldPointingController.goldPointingModel.isRefushFinish){
			return;
		}
		// As in UseGoldenNum, the check compares against one exchange's cost, not the batch total
		// from getSparGold.
		if(DataPort.user.data.spar < GoldPointingController.goldPointingModel.NeedSpar){
			DataPort.tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), () => {
				MainController.OpenUI("Charge", null, null, false);
			}, null);
			return;
		}
		// The batch is kept in sparGold so that the confirm callback sendApi sends the same count
		// the dialog shows.
		sparGold = GoldPointingController.goldPointingModel.getSparGold();
		DataPort.tip.ViewAnswer(GetContent(sparGold[0], sparGold[1], sparGold[2]), sendApi, null);
	}

	private void sendApi(){
		JsonData data = new JsonData();
		data["num"] = sparGold[0];
		SocketController.api("GoldPointing.SparExchangeGold", data, SparExchangeGoldCB, true);
	}

	private void SparExchangeGoldCB(JsonData obj){
		// Only a reply carrying addWards plays the drop animation from initPrizePos to endPrizePos
		// along with the sound.
		if(obj.Keys.Contains("addWards")){
			TipAwardsDropVO drop = new TipAwardsDropVO();
			drop.awards = obj["addWards"].ToString();
			drop.transSpawn = initPrizePos.transform;
			drop.transGround = endPrizePos.transform;
			drop.dropPosType = 1;
			DataPort.tip.ViewAwardsDrop(drop);
			MasterAudio.PlaySound("GoldPoint");
		}
	}

	/// <summary>
	/// Fills the three placeholders of text 39002 with the count, spar and gold, each formatted by
	/// Func.Obj2StringNumber.
	/// </summary>
	private string GetContent(int num, int spar, int gold){
		return Language.Get(39002, new string[]{Func.Obj2StringNumber(num, -1), Func.Obj2StringNumber(spar, -1), Func.Obj2StringNumber(gold, -1)}, '#');
	}
}
