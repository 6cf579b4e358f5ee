using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pictures of a PhotoViewController strip, the one shown first, the seconds each stays and the
/// slide speed in pixels a second.
/// </summary>
public class PhotoViewVo
{
	public List<Sprite> dataList = new List<Sprite>();
	public int startPosition;
	public float interval;
	public float speed;
}
