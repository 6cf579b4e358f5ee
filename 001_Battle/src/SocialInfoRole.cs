using UnityEngine;

/// <summary>
/// One hero slot of a player card in chat and the user info tip: the hero (or its cell data) is
/// shown in commonCell.
/// </summary>
public class SocialInfoRole : MonoBehaviour
{
	public CommonCell commonCell;

	private object data;
	public object Data{
		get { return data; }
		set {
			data = value;
			if (commonCell != null) {
				commonCell.Data = value as CommonCellData ?? new CommonCellData (value);
			}
		}
	}
}
