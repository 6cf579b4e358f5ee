/*
 * Keeps named anchor Transforms and turns one of them into a local position on the main UI canvas.
 * The static instances field points to the live object from Awake until OnDestroy. Matching is a
 * substring test on the GameObject name, and (0,0) comes back when nothing matches.
 */
using System;
using UnityEngine;

public class MainPoints : MonoBehaviour
{
	[SerializeField]
	private Transform[] points;

	public static MainPoints instances;

	private void Awake()
	{
		MainPoints.instances = this;
	}

	private void Start()
	{
	}

	public Vector2 getPoint(Base_openFunc baseData)
	{
		Vector2 pos = default(Vector2);
		pos = new Vector2();
		string req_name = string.Empty;
		// The loop does not stop at a match, so the last anchor whose name contains tweenTo wins.
		for (int i = 0; i < this.points.Length; i++)
		{
			req_name = this.points[i].gameObject.name;
			if (req_name.Contains(baseData.tweenTo))
			{
				pos = this.changPoint(this.points[i]);
			}
		}
		return pos;
	}

	public Vector2 getPoint(string str)
	{
		Vector2 pos = default(Vector2);
		pos = new Vector2();
		string req_name = string.Empty;
		// Null anchors are skipped, and the first matching name is returned at once.
		for (int i = 0; i < this.points.Length; i++)
		{
			if (!(this.points[i] == null))
			{
				req_name = this.points[i].gameObject.name;
				if (req_name.Contains(str))
				{
					pos = this.changPoint(this.points[i]);
					return pos;
				}
			}
		}
		return pos;
	}

	private Vector2 changPoint(Transform target)
	{
		Vector2 pos;
		Canvas canvasMask = UIController.instance.canvasMain;
		// Projects the world position to the screen through the UI camera, then maps that screen
		// point into canvasMain's local space using the canvas's own world camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasMask.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint(target.transform.position), canvasMask.GetComponent<Canvas>().worldCamera, out pos);
		return new Vector2(pos.x, pos.y);
	}

	private void OnDestroy()
	{
		MainPoints.instances = null;
	}
}
