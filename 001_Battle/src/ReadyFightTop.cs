/*
 * Top bar for the pre-fight screen, showing action against its maximum, gold and spar. It
 * refreshes on Awake and on every user change, and its buttons open action, gold and charge panels
 * on the front canvas. The static instances field tracks the live object until OnDestroy clears it
 * and unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReadyFightTop : MonoBehaviour
{
	[SerializeField]
	private Text txt_actionP;

	[SerializeField]
	private Text txt_goldP;

	[SerializeField]
	private Text txt_sparP;

	public static ReadyFightTop instances;

	private void Awake()
	{
		DataPort.user.onValueChanged += new Action<User>(this.upDataUI);
		this.upDataUI(null);
		ReadyFightTop.instances = this;
	}

	private void Start()
	{
	}

	private void upDataUI(User user)
	{
		int lv = DataPort.user.data.lv;
		// Action and its maximum use plain ToString, while gold and spar go through NumAddUint.
		this.txt_actionP.text = DataPort.user.data.action.ToString() + "/" + DataPort.BaseInit.actionMax;
		this.txt_goldP.text = Func.NumAddUint(DataPort.user.data.gold, true);
		this.txt_sparP.text = Func.NumAddUint(DataPort.user.data.spar, true);
	}

	public void ClickAddAction()
	{
		// The AddAction object is created and not kept.
		new AddAction();
	}

	public void OnClickGold()
	{
		MainController.OpenUI("GoldPointing", GameObject.FindWithTag("CanvasFront"), null, false, false, null);
	}

	public void OnClickSpar()
	{
		MainController.OpenUI("Charge", GameObject.FindWithTag("CanvasFront"), null, false, false, null);
	}

	private void OnEnter()
	{
	}

	private void OnDestroy()
	{
		ReadyFightTop.instances = null;
		DataPort.user.onValueChanged -= new Action<User>(this.upDataUI);
	}
}
