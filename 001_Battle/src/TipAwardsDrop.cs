using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Award icons that fall from transSpawn to transGround, stay a moment and are collected; the
/// panel hides itself once the last one is gone. awards is "type:num" entries joined by ',' (addWards).
/// </summary>
public class TipAwardsDrop : UIViewController<TipAwardsDropVO>
{
	const float DROP_TIME = 0.5f;
	const float STAY_TIME = 0.8f;
	const float SPREAD = 60f;

	int flying;

	public override void UpdateUI()
	{
		string[] awards = StringExtensions.ToArray(data.awards, ',', true, true);
		for (int i = 0; i < awards.Length; i++)
		{
			Sprite icon = DataPort.func.AwardIcon(awards[i]);
			if (icon == null)
			{
				continue;
			}
			GameObject go = new GameObject("award", typeof(RectTransform));
			go.transform.SetParent(transform, false);
			go.AddComponent<Image>().sprite = icon;
			go.transform.position = data.transSpawn.position;
			// Several awards land side by side around the ground point.
			Vector3 ground = data.transGround.position + data.transGround.right * SPREAD * (i - (awards.Length - 1) * 0.5f) * data.transGround.lossyScale.x;
			flying++;
			go.transform.DOMove(ground, DROP_TIME).OnComplete(() =>
			{
				Destroy(go, STAY_TIME);
				flying--;
				if (flying == 0)
				{
					Invoke("Close", STAY_TIME);
				}
			});
		}
		if (flying == 0)
		{
			Close();
		}
	}

	void Close()
	{
		UIViewSwitcher.SetState("TipAwardsDrop", ViewState.Hide, null);
	}
}
