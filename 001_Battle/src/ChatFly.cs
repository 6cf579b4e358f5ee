/*
 * Sends chat lines across the screen as floating text. sendChatFly removes newlines and the
 * five-character runs that start with '/', then CreateCell takes a pooled Text cell or makes one.
 * The cell gets a weighted-random font size and a random start near the right edge. Each
 * LateUpdate moves every shown cell left by a speed based on the message's byte length, and cells
 * past the left edge are hidden and pooled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChatFly : MonoBehaviour
{
	public RectTransform Cell;
	private RectTransform _cell;
	private List<RectTransform> ShowCells;
	private List<RectTransform> unShowCells;

	/// <summary>
	/// Weights per size sum to 100, so 30 is picked 30% of the time and 24 or 36 each 5%.
	/// </summary>
	private int[] sizeArr = { 24, 26, 28, 30, 32, 34, 36 };
	private int[] sizeRand = { 5, 10, 20, 30, 20, 10, 5 };

	private int CellCount;
	private float newX;
	private float speed = 3;

	private char[] msgText;
	private StringBuilder Msg;

	[HideInInspector]
	public Vector2 screen = new Vector2();

	void Awake()
	{
		ShowCells = new List<RectTransform>();
		unShowCells = new List<RectTransform>();
		Msg = new StringBuilder();
		// Positions assume a 960 by 1280 area centered on the origin.
		screen.x = 960;
		screen.y = 1280;
	}

	public void sendChatFly(string msg)
	{
		Msg.Length = 0;
		msgText = msg.ToCharArray();
		for (int a = 0; a < msgText.Length; a++)
		{
			if (!string.IsNullOrEmpty(msgText[a] + "") && msgText[a] != '\n')
			{
				if (msgText[a] == '/')//去掉插入的表情字符
				{
					// Together with the loop's a++, this skips the slash and the four characters
					// after it.
					a += 4;
					continue;
				}
				Msg.Append(msgText[a]);
			}
		}
		CreateCell(Msg + "");
	}

	//主方法
	private void CreateCell(string msg)
	{
		// A message left empty after stripping creates no cell.
		if (msg == "")
		{
			return;
		}

		if (unShowCells.Count != 0)
		{
			_cell = unShowCells[0];
			unShowCells.RemoveAt(0);
		}
		else
		{
			_cell = Instantiate(Cell);
			_cell.SetParent(transform, false);
		}
		_cell.GetComponent<Text>().text = msg;
		_cell.GetComponent<Text>().fontSize = getFontSize();
		// X is drawn from [480 - width - 50, 480 - width); e.g. width 200 gives 230 to 279. Each
		// Random is seeded from a new Guid hash.
		_cell.SetLocalPositionX(new System.Random(Guid.NewGuid().GetHashCode()).Next((int)(screen.x * 0.5f - _cell.sizeDelta.x - 50), (int)(screen.x * 0.5f - _cell.sizeDelta.x)));
		// Y runs from -640 plus the cell height up to 639.
		_cell.SetLocalPositionY(new System.Random(Guid.NewGuid().GetHashCode()).Next((int)(screen.y * -0.5f + _cell.sizeDelta.y), (int)(screen.y * 0.5f)));
		_cell.gameObject.SetActive(true);
		ShowCells.Add(_cell);
	}

	void LateUpdate()
	{
		CellCount = ShowCells.Count;
		if (CellCount != 0)
		{
			for (int a = 0; a < CellCount; a++)
			{
				string str = ShowCells[a].GetComponent<Text>().text;
				newX = ShowCells[a].localPosition.x - getFontSpeed(str);
				ShowCells[a].SetLocalPositionX(newX);

				// At x <= -480 the cell is pooled; a and CellCount step back so the next cell,
				// which shifted into this slot, is not skipped.
				if (newX <= -screen.x * 0.5f)
				{
					ShowCells[a].gameObject.SetActive(false);
					unShowCells.Add(ShowCells[a]);
					ShowCells.Remove(ShowCells[a]);
					a--;
					CellCount--;
				}
			}
		}
	}

	private int getFontSize()
	{
		List<int> list = new List<int>();
		int index = 0;

		for (int a = 0; a < sizeRand.Length; a++)
		{
			for (int b = 0; b < sizeRand[a]; b++)
			{
				list.Add(a);
			}
		}
		// Integer Range excludes the upper bound, so every entry in the weighted list is
		// reachable.
		index = UnityEngine.Random.Range(0, list.Count);

		return sizeArr[list[index]];
	}

	private float getFontSpeed(string msg)
	{
		float sp = 3;

		// Counted in Encoding.Default bytes; integer Range excludes its upper bound, so speed is 3
		// up to 10 bytes, 5 up to 20, and otherwise 7 per frame.
		int strNum = System.Text.Encoding.Default.GetBytes(msg).Length;
		if (strNum <= 10)
		{
			sp = UnityEngine.Random.Range(3, 4);
		}
		else if (strNum > 10 && strNum <= 20)
		{
			sp = UnityEngine.Random.Range(5, 6);
		}
		else
		{
			sp = 7;
		}

		return sp;
	}
}
