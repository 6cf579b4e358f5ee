/*
 * Hosts one activity panel at a time inside content, choosing the prefab by indexing prefPanel
 * with the plan's type. Every SetData first destroys any existing panels and fires the callback
 * saved by the previous SetData. It then instantiates and fills the new panel and sizes the title
 * background to the title text. Instance points at the live controller from Awake until OnDestroy.
 * Closing hides the window, tears the panels down and tells ActivityYYController to show its
 * content again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActivityYYSpecialPanelController : MonoBehaviour {
	[SerializeField]
	private GameObject[] prefPanel;

	[SerializeField]
	private Transform content;
	[SerializeField]
	private Text txt_title;
    [SerializeField]
    private RectTransform titleBg;

    [SerializeField]
    private RectTransform contentBg;

    ActivityPanelSignMth panel_sum;
	ActivityPlanPanelSnatch panel_snatch;
	ActivityPlanPanelShop panel_shop;
	LuckyGameController panel_luckyGame;
	ActivityPlanPanelTreasure panel_treasure;
	EggGameController panel_egg;
	public static ActivityYYSpecialPanelController Instance;

    /// <summary>
    /// Callback from the last SetData, run once when its panel is torn down.
    /// </summary>
    private Action _callBack;
	private void Awake () {
		Instance = this;
	}

	private void Start () {
	}

	private void Update () {

	}

	public void AfterShow () {

	}
	public void OpenDaySign () {
		if (panel_sum == null) {
			// The daily sign panel always comes from prefPanel[6], and an existing one is reused
			// rather than created again.
			var tempGo = Instantiate (prefPanel[6]);
			panel_sum = tempGo.GetComponent<ActivityPanelSignMth> ();
			panel_sum.transform.SetParent (content, false);
		}
		panel_sum.setData ();
	}
	
	public void SetData (Base_plan basePlan,System.Action callBack) {
		// Because CloseAllPanel nulls every panel field, each null check below is taken and the
		// new instance is the one used.
		CloseAllPanel ();
        _callBack = callBack;
        // basePlan.type must be a valid index into prefPanel.
        GameObject tempGo = Instantiate (prefPanel[basePlan.type]);
        if (contentBg != null)
        {
            // Content top is reset to 54 on every call; only the egg game moves it to 195.
            contentBg.SetTop(54);
        }
		switch (basePlan.type) {
			case (int) ActivittyYYTabType.DaySign :
				if (panel_sum == null) {
					panel_sum = tempGo.GetComponent<ActivityPanelSignMth> ();
					panel_sum.transform.SetParent (content, false);
				}
				panel_sum.gameObject.SetActive (true);
				panel_sum.setData ();
				break;
			case (int) ActivittyYYTabType.Snatch :
				if (panel_snatch == null) {
					panel_snatch = tempGo.GetComponent<ActivityPlanPanelSnatch> ();
					panel_snatch.transform.SetParent (content, false);
				}
				panel_snatch.gameObject.SetActive (true);
				panel_snatch.setData (basePlan);
				break;
			case (int) ActivittyYYTabType.Shop:
				if (panel_shop == null) {
					panel_shop = tempGo.GetComponent<ActivityPlanPanelShop> ();
					panel_shop.transform.SetParent (content, false);
				}
				panel_shop.gameObject.SetActive (true);
				panel_shop.SetData (basePlan);
				break;
			case (int) ActivittyYYTabType.LuckyGame:
				if (panel_luckyGame == null) {
					panel_luckyGame = tempGo.GetComponent<LuckyGameController> ();
					panel_luckyGame.transform.SetParent (content, false);
				}
				panel_luckyGame.gameObject.SetActive (true);
				panel_luckyGame.SetData (basePlan);
				break;
			case (int) ActivittyYYTabType.TreasureHunt:
				if (panel_treasure == null) {
					panel_treasure = tempGo.GetComponent<ActivityPlanPanelTreasure> ();
					panel_treasure.transform.SetParent (content, false);
				}
				panel_treasure.gameObject.SetActive (true);
				panel_treasure.setData (basePlan);
				break;
			case (int) ActivittyYYTabType.EggGame:
				if (panel_egg == null) {
					panel_egg = tempGo.GetComponent<EggGameController> ();
					panel_egg.transform.SetParent (content, false);
                    if(contentBg != null)
                    {
                        contentBg.SetTop(195);
                    }
				}
				panel_egg.gameObject.SetActive (true);
				// The egg game is the only panel that also gets the callback.
				panel_egg.SetData (basePlan, callBack);
				break;
		}
		if (txt_title != null) {
			txt_title.text = basePlan.name;
		}
		if (titleBg != null) {
			// The background is made 150 units wider than the title text's preferred width.
			titleBg.SetWdith (txt_title.preferredWidth + 150);
		}
	}

	private void CloseAllPanel () {
		if (panel_sum != null) {
			Destroy (panel_sum.gameObject);
		}
		if (panel_snatch != null) {
			Destroy (panel_snatch.gameObject);
		}
		if (panel_shop != null) {
			Destroy (panel_shop.gameObject);
		}
		if (panel_luckyGame != null) {
			Destroy (panel_luckyGame.gameObject);
		}
		if (panel_treasure != null) {
			Destroy (panel_treasure.gameObject);
		}
		if (panel_egg != null) {
			Destroy (panel_egg.gameObject);
		}
		panel_sum = null;
		panel_snatch = null;
		panel_shop = null;
		panel_luckyGame = null;
		panel_treasure = null;
		panel_egg = null;

        // The saved callback runs at most once and is cleared right after.
        if (_callBack != null)
        {
            _callBack();
        }
        _callBack = null;

    }

	public void OnClickCloseUI () {
		gameObject.SetActive (false);
		CloseAllPanel ();
		if (ActivityYYController.Instance != null) {
			ActivityYYController.Instance.SetContent (true);
		}
	}

	private void OnDestroy () {
		CloseAllPanel ();
		Instance = null;
	}
}
