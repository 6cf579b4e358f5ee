using UnityEngine;

/// <summary>
/// The friends panel ("Social"). Its tabs: 0 the friends (Social_MyFriends), 1 adding friends
/// (Social_AddMyFriends), 2 the notices (Social_Notice), 3 the blacklist (Social_Black). Each
/// showing asks for all of it (Social.Get) and then opens the tab the view was given (a
/// SocialJumpType: ADDFRIEND, NOTICE; any other the friends); a tab lists its part when it opens.
/// </summary>
public class Social_Main : UIViewController
{
	[SerializeField] TabController tabController;
	[SerializeField] Social_MyFriends myFriends;
	[SerializeField] Social_AddMyFriends addMyFriends;
	[SerializeField] Social_Notice notice;
	[SerializeField] Social_Black black;

	protected override void Awake()
	{
		base.Awake();
		tabController.clickCB = OnSwitchTab;
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		object jump = GetPinelineData();
		int tab = 0;
		if (jump is SocialJumpType && (SocialJumpType)jump == SocialJumpType.ADDFRIEND)
		{
			tab = 1;
		}
		else if (jump is SocialJumpType && (SocialJumpType)jump == SocialJumpType.NOTICE)
		{
			tab = 2;
		}
		DataPort.social.Get(() =>
		{
			if (this != null)
			{
				tabController.OnSwitchTab(tab);
			}
		});
	}

	private void OnSwitchTab(int index)
	{
		switch (index)
		{
			case 0:
				myFriends.display();
				break;
			case 1:
				// Suggestions are asked for while none is held.
				addMyFriends.display(DataPort.social.RandUser.Count == 0);
				break;
			case 2:
				notice.display();
				break;
			case 3:
				black.display();
				break;
		}
	}

	public void OnClickClose()
	{
		MainController.CloseUI("Social");
	}
}
