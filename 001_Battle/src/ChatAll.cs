using UnityEngine;

/// <summary>
/// Root of the "Chat" panel: its channel tabs, and the tab it was asked to open (a ChatJumpType
/// from the guild screen or from a private-chat request).
/// </summary>
public class ChatAll : MonoBehaviour
{
	public TabController tabController;

	private ChatJumpType curJumpType = ChatJumpType.NOT;

	public void SetCurJumpTpye(ChatJumpType type)
	{
		curJumpType = type;
	}

	/// <summary>
	/// Opens the tab of the jump type set last.
	/// </summary>
	public void JumpType()
	{
		tabController.OnSwitchTab((int)curJumpType);
	}

	public void SwitchPrivateChat()
	{
		SetCurJumpTpye(ChatJumpType.PRIVATE);
		tabController.OnSwitchTab((int)ChatTabType.PRIVATE);
	}
}
