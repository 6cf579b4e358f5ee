using UnityEngine;

/// <summary>
/// The world-talk (horn) box of the chat panel, opened from its button.
/// </summary>
public class ChatWorldTalk : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}
}
