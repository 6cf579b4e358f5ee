using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activity tab of the achievements (the prefab "ActivityPanelAchieve" that Activity makes for its
/// tab 7): a copy of cellRes (ActivCellAchieve) for each of the player's achievements, the
/// claimable first and the claimed last; an achievement that changes (its claim's reply) is drawn
/// again.
/// </summary>
public class ActivityPanelAchieve : MonoBehaviour
{
	[SerializeField]
	TableView view;

	[SerializeField]
	GameObject cellRes;

	List<User_achieve> listData = new List<User_achieve>();

	void Awake()
	{
		cellRes.SetActive(false);
		view.delegateNumberOfCells = delegate (TableView t)
		{
			return listData.Count;
		};
		view.delegateSizeOfIndex = delegate (TableView t, int i)
		{
			return 150;
		};
		view.delegateTransformOfIndex = delegate (TableView t, int i)
		{
			RectTransform cell = t.DequeueReusabelCell(i);
			if (cell == null)
			{
				cell = Instantiate(cellRes).GetComponent<RectTransform>();
			}
			cell.GetComponent<ActivCellAchieve>().setData(listData[i]);
			return cell;
		};
		DataPort.achieve.onValueChanged += OnAchieveChanged;
		setView();
	}

	void OnDestroy()
	{
		DataPort.achieve.onValueChanged -= OnAchieveChanged;
	}

	void OnAchieveChanged(User_achieve achieve)
	{
		setView();
	}

	void setView()
	{
		listData = DataPort.achieve.GetUserAll();
		// Status 1 (claimable) before 0 (in progress) before 2 (claimed), then by id.
		listData.Sort((a, b) =>
		{
			int rankA = a.status == 1 ? 0 : a.status == 0 ? 1 : 2;
			int rankB = b.status == 1 ? 0 : b.status == 0 ? 1 : 2;
			return rankA != rankB ? rankA.CompareTo(rankB) : a.id.CompareTo(b.id);
		});
		view.ReloadData(-2);
	}
}
