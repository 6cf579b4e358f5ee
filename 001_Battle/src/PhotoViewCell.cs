using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One picture of the PhotoViewController strip.
/// </summary>
public class PhotoViewCell : MonoBehaviour
{
	[SerializeField] private Image img;

	public void SetData(Sprite _sprite)
	{
		img.sprite = _sprite;
	}
}
