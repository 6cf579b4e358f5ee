using UnityEngine;

/// <summary>
/// A short tip (a name and a text) shown at a world position.
/// </summary>
public class TipBriefVO
{
	public string name;
	public string info;
	public Vector3 pos;

	public TipBriefVO (string name, string info, Vector3 pos)
	{
		this.name = name;
		this.info = info;
		this.pos = pos;
	}
}
