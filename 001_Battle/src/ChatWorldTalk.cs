using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world-talk (horn) box of the chat panel, opened from its button: its text goes out as a
/// world talk (sendWorld of the Chat above it, with isWorldTalk, which the 10 second limit does not hold back), and
/// the box closes once the server has taken it.
/// </summary>
public class ChatWorldTalk : MonoBehaviour
{
	public InputField input;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void OnClickSend()
	{
		if (input.text.Trim() == string.Empty)
		{
			return;
		}
		Chat chat = GetComponentInParent<Chat>();
		chat.sendWorld(chat.sender.selfName, input.text, true, (name, msg) =>
		{
			input.text = string.Empty;
			gameObject.SetActive(false);
		});
	}

	public void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
