using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scroll list whose rows come from delegates: delegateNumberOfCells gives the count,
/// delegateSizeOfIndex the size of a row along the direction, delegateTransformOfIndex the row's
/// cell, and delegateIdentifierOfIndex the kind of a row. On each reload the old cells go to a pool
/// per kind, where DequeueReusabelCell hands them out again, and the rows are laid out one after
/// another in the content, top down (vertical) or left to right (horizontal).
/// </summary>
public class TableView : ScrollRect
{
	public enum ViewDirection
	{
		Vertical,
		Horizontal,
	}

	/// <summary>
	/// Where the list is scrolled after a reload; a number of 0 or more scrolls to that row.
	/// </summary>
	public enum ReloadPosition
	{
		LeaveAsItIs = -2,
		Top = -1,
	}

	public delegate int NumberOfCells(TableView t);
	public delegate float SizeOfIndex(TableView t, int i);
	public delegate RectTransform TransformOfIndex(TableView t, int i);
	public delegate string IdentifierOfIndex(TableView t, int i);

	public NumberOfCells delegateNumberOfCells;
	public SizeOfIndex delegateSizeOfIndex;
	public TransformOfIndex delegateTransformOfIndex;
	public IdentifierOfIndex delegateIdentifierOfIndex;

	/// <summary>
	/// Called with the content each time the list moves.
	/// </summary>
	public Action<Transform> MoveCB;

	private readonly Dictionary<string, List<RectTransform>> reusableCells = new Dictionary<string, List<RectTransform>>();
	private readonly List<RectTransform> cells = new List<RectTransform>();
	private readonly List<string> cellIdentifiers = new List<string>();
	private readonly List<float> cellStarts = new List<float>();

	protected override void Awake()
	{
		base.Awake();
		onValueChanged.AddListener(OnMove);
	}

	private void OnMove(Vector2 position)
	{
		if (MoveCB != null)
		{
			MoveCB(content);
		}
	}

	public ViewDirection direction
	{
		get { return vertical ? ViewDirection.Vertical : ViewDirection.Horizontal; }
	}

	public RectTransform DequeueReusabelCell(int index)
	{
		List<RectTransform> pool;
		if (!reusableCells.TryGetValue(Identifier(index), out pool))
		{
			return null;
		}
		while (pool.Count > 0)
		{
			RectTransform cell = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			if (cell != null)
			{
				// Handed out active, as the rows' makers read the components of its children.
				cell.gameObject.SetActive(true);
				return cell;
			}
		}
		return null;
	}

	public void ReloadData(ViewDirection viewDirection, bool animated)
	{
		vertical = viewDirection == ViewDirection.Vertical;
		horizontal = !vertical;
		ReloadData((int)ReloadPosition.Top, animated);
	}

	public void ReloadData(ReloadPosition position, bool animated)
	{
		ReloadData((int)position, animated);
	}

	/// <param name="position">-2 keeps the scroll, -1 goes to the top, 0 or more to that row.</param>
	/// <param name="animated">Scrolling is immediate here, animated or not.</param>
	public void ReloadData(int position = -1, bool animated = false)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			if (cells[i] == null)
			{
				continue;
			}
			cells[i].gameObject.SetActive(false);
			List<RectTransform> pool;
			if (!reusableCells.TryGetValue(cellIdentifiers[i], out pool))
			{
				pool = new List<RectTransform>();
				reusableCells[cellIdentifiers[i]] = pool;
			}
			pool.Add(cells[i]);
		}
		cells.Clear();
		cellIdentifiers.Clear();
		cellStarts.Clear();
		if (content == null || delegateNumberOfCells == null || delegateTransformOfIndex == null)
		{
			return;
		}
		int count = delegateNumberOfCells(this);
		float start = 0f;
		for (int i = 0; i < count; i++)
		{
			float size = delegateSizeOfIndex != null ? delegateSizeOfIndex(this, i) : 0f;
			string identifier = Identifier(i);
			RectTransform cell = delegateTransformOfIndex(this, i);
			cellStarts.Add(start);
			if (cell != null)
			{
				cell.SetParent(content, false);
				cell.gameObject.SetActive(true);
				Vector2 cellPosition = cell.anchoredPosition;
				if (vertical)
				{
					cellPosition.y = -(start + size * 0.5f);
				}
				else
				{
					cellPosition.x = start + size * 0.5f;
				}
				cell.anchoredPosition = cellPosition;
			}
			cells.Add(cell);
			cellIdentifiers.Add(identifier);
			start += size;
		}
		Vector2 contentSize = content.sizeDelta;
		if (vertical)
		{
			contentSize.y = start;
		}
		else
		{
			contentSize.x = start;
		}
		content.sizeDelta = contentSize;
		if (position != (int)ReloadPosition.LeaveAsItIs)
		{
			StopMovement();
			float offset = (position >= 0 && position < cellStarts.Count) ? cellStarts[position] : 0f;
			Vector2 contentPosition = content.anchoredPosition;
			if (vertical)
			{
				contentPosition.y = offset;
			}
			else
			{
				contentPosition.x = -offset;
			}
			content.anchoredPosition = contentPosition;
		}
	}

	private string Identifier(int index)
	{
		if (delegateIdentifierOfIndex == null)
		{
			return string.Empty;
		}
		return delegateIdentifierOfIndex(this, index) ?? string.Empty;
	}
}
