using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 跑马灯. Scrolls one message at a time from right to left across its container. Messages pushed
/// by the server (listWait) go first; the notes of the base_note table (DataPort.note) are shown as
/// a round (listTmp) at most once per break time.
/// </summary>
public class Note : M.BaseISingleton<Note>
{
	/// <summary>
	/// Notes of the current round, as read from the table.
	/// </summary>
	public static List<string> listData = new List<string>();
	/// <summary>
	/// Messages pushed by the server, shown before the table notes.
	/// </summary>
	public static List<string> listWait = new List<string>();
	/// <summary>
	/// Table notes of the round still to be shown.
	/// </summary>
	public static List<string> listTmp = new List<string>();
	/// <summary>
	/// Server time from which the next round of table notes may start.
	/// </summary>
	public static int nextTime = 0;

	public static Note NoteInstance;

	/// <summary>
	/// Seconds between two rounds when no note gives its own break time.
	/// </summary>
	const int BREAK_TIME = 60;
	/// <summary>
	/// Scroll speed in pixels a second.
	/// </summary>
	const float SPEED = 100f;

	[SerializeField]
	RectTransform container;
	[SerializeField]
	RectTransform mask;
	[SerializeField]
	Text txtNote;

	bool isScrolling;

	protected override void Awake()
	{
		if (CheckInstance())
		{
			NoteInstance = this;
			ViewContainer(false);
		}
	}

	protected override void OnDestroy()
	{
		if (NoteInstance == this)
		{
			NoteInstance = null;
		}
		base.OnDestroy();
	}

	public void AddNoteData(string data)
	{
		if (!string.IsNullOrEmpty(data))
		{
			listWait.Add(data);
		}
	}

	public void ViewContainer(bool view)
	{
		if (container != null)
		{
			container.gameObject.SetActive(view);
		}
	}

	public void View(bool view)
	{
		gameObject.SetActive(view);
	}

	void Update()
	{
		if (txtNote == null)
		{
			return;
		}
		RectTransform rt = txtNote.rectTransform;
		if (isScrolling)
		{
			Vector2 pos = rt.anchoredPosition;
			pos.x -= SPEED * Time.deltaTime;
			rt.anchoredPosition = pos;
			if (pos.x < -txtNote.preferredWidth)
			{
				isScrolling = false;
			}
			return;
		}
		string next = Next();
		if (next == null)
		{
			ViewContainer(false);
			return;
		}
		txtNote.text = next;
		rt.anchoredPosition = new Vector2(mask != null ? mask.rect.width : 0f, rt.anchoredPosition.y);
		isScrolling = true;
		ViewContainer(true);
	}

	string Next()
	{
		string next = null;
		if (listWait.Count > 0)
		{
			next = listWait[0];
			listWait.RemoveAt(0);
			return next;
		}
		if (listTmp.Count == 0 && Singleton.Instance.curServerTime >= nextTime)
		{
			listData = DataPort.note.GetData();
			listTmp.AddRange(listData);
			nextTime = Singleton.Instance.curServerTime + BreakTime();
		}
		if (listTmp.Count > 0)
		{
			next = listTmp[0];
			listTmp.RemoveAt(0);
		}
		return next;
	}

	/// <summary>
	/// The shortest positive breakTime of the notes, else BREAK_TIME.
	/// </summary>
	static int BreakTime()
	{
		int time = 0;
		foreach (Base_note item in DataPort.note.GetListBaseNote)
		{
			if (item.breakTime > 0 && (time == 0 || item.breakTime < time))
			{
				time = item.breakTime;
			}
		}
		return time > 0 ? time : BREAK_TIME;
	}
}
