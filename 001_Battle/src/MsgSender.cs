using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message list of the chat panel: each message gets a copy of the cell template under content,
/// "name: msg" in their colours, newest last. A message may take more than one line. Its send
/// button sends the input's text as a world message of selfName (the Chat above it, sendWorld).
/// </summary>
public class MsgSender : MonoBehaviour
{
	public Text cell;
	public RectTransform content;
	public float lineHeight = 30;
	public int maxCount = 50;
	public InputField input;
	[HideInInspector]
	public string selfName;

	private List<Text> cells = new List<Text>();

	public void SendMsg(string msg, Color msgColor, MsgType type, string name, Color nameColor, int lines = 1)
	{
		Text text = cells.Count >= maxCount ? cells[0] : Instantiate(cell, content);
		cells.Remove(text);
		cells.Add(text);
		text.transform.SetAsLastSibling();
		text.gameObject.SetActive(true);
		text.alignment = type == MsgType.Mine ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
		text.text = "<color=#" + ColorUtility.ToHtmlStringRGB(nameColor) + ">" + name + "</color>: <color=#"
			+ ColorUtility.ToHtmlStringRGB(msgColor) + ">" + msg + "</color>";
		RectTransform rt = text.rectTransform;
		rt.sizeDelta = new Vector2(rt.sizeDelta.x, lineHeight * lines);
	}

	public void Clear()
	{
		for (int i = 0; i < cells.Count; i++)
		{
			Destroy(cells[i].gameObject);
		}
		cells.Clear();
	}

	public void OnClickSend()
	{
		if (input.text.Trim() == string.Empty)
		{
			return;
		}
		GetComponentInParent<Chat>().sendWorld(selfName, input.text);
		input.text = string.Empty;
	}
}
