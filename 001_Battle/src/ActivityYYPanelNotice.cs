/*
 * Fills an activity notice panel from a Base_plan record and opens the screen its property JSON
 * names when the goto button is pressed. SetData must run first, because it stores the jump target
 * that OnClickGoto reads and hides the button when there is none.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActivityYYPanelNotice : MonoBehaviour
{
	[SerializeField]
	private Text txt_Info;

	[SerializeField]
	private Sprite[] imgSpr;

	[SerializeField]
	private TextMeshProUGUI txtInfoDown;

	[SerializeField]
	private Text txtCtime;

	[SerializeField]
	private TextMeshProUGUI txtGoto;

	[SerializeField]
	private Image img_bg;

	[SerializeField]
	private Button btn_goto;

	private string jump = "";

	private Base_plan basePlan;

	private JsonData jsonData;

	public void SetData(Base_plan _basePlan)
	{
		this.basePlan = _basePlan;
		// Seconds left until the plan's end time. Up to 86400 (one day) the countdown shows as
		// hours, minutes and seconds; above that it shows in days.
		int num = int.Parse(this.basePlan.time_e) - Singleton.Instance.curServerTime;
		this.txtCtime.text = Language.Get(48005, new string[1]
		{
			(num <= 86400) ? Func.dateFormat("h:m:s", num, false, false) : Func.dateFormatDay(num)
		}, '#');
		this.txt_Info.text = this.basePlan.info;
		this.txtInfoDown.text = this.basePlan.info2;
		this.txtGoto.text = "";
		this.img_bg.sprite = LoadManager.GetBundleAsset<Sprite>("icon/plan", this.basePlan.pic.ToString());
		this.jsonData = JsonMapper.ToObject(this.basePlan.property);
		// When the property JSON carries a jump key, its name key is also read as the button
		// label.
		if (((IDictionary)this.jsonData).Contains("jump"))
		{
			this.jump = this.jsonData["jump"].ToString();
			this.txtGoto.text = this.jsonData["name"].ToString();
		}
		this.btn_goto.gameObject.SetActive(!string.IsNullOrEmpty(this.jump));
	}

	public void OnClickGoto()
	{
		if (this.jump.Equals(""))
		{
			return;
		}
		string text = this.jump;
		// ExchangeItem is mapped to the Exchange UI with an exchange-item open value. Any other
		// jump is opened as a UI name, and exceptions from that call are swallowed.
		if (text == "ExchangeItem")
		{
			ExchangeOpenVO uivo = new ExchangeOpenVO(Exchange.TYPE_EXCHANGEITEM, false, "");
			MainController.OpenUI("Exchange", null, uivo, false, false, null);
		}
		else
		{
			try
			{
				MainController.OpenUI(this.jump, null, null, false, false, null);
			}
			catch (Exception)
			{
			}
		}
	}
}
