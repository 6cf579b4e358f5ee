using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tip that lists the awards of a box ("id:count" entries, comma separated) under a line of text.
/// Data holds the awards and the text.
/// </summary>
public class TipAwardBox : UIViewController<string[]>
{
	public static TipAwardBox instance;

	[SerializeField]
	private Transform vessel;

	[SerializeField]
	private Text txtInfo;

	public static void Show(string awards, string info)
	{
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipAwardBox", ViewState.Show, new string[] { awards, info }, true);
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		for (int i = vessel.childCount - 1; i >= 0; i--)
		{
			Destroy(vessel.GetChild(i).gameObject);
		}
		string[] awards = (Data[0] ?? string.Empty).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < awards.Length; i++)
		{
			CommonCell.Create(vessel, new CommonCellData(awards[i]));
		}
		txtInfo.text = Data[1];
	}

	public void OnClose()
	{
		UIViewSwitcher.SetState("TipAwardBox", ViewState.Hide, null, true);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
