/*
 * Checks that a panel loaded into a container by name gets its data, runs its show hooks in order,
 * and is removed again on close. TestPanel logs each lifecycle hook it sees into calls, so the
 * test can assert both the order and the data.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The UI framework (001_Battle/src/UIFramework): a screen opened by name the way MainController.OpenUI
// opens it (its last step, UIViewSwitcher.LoadToState into the container).
public class UIFrameworkTests
{
	class TestPanel : UIViewController<string>
	{
		public readonly List<string> calls = new List<string>();

		protected override void OnBeforeShow()
		{
			calls.Add("OnBeforeShow");
			// Calls the base hook after logging, so the base class keeps its own behavior.
			base.OnBeforeShow();
		}

		public override void UpdateUI()
		{
			calls.Add("UpdateUI " + Data);
		}

		protected override void OnAfterShow()
		{
			calls.Add("OnAfterShow");
		}

		protected override void OnBeforeHide()
		{
			calls.Add("OnBeforeHide");
		}
	}

	[Fact]
	public void ScreenOpenedByNameIsCreatedGivenItsDataAndShown()
	{
		GameObject prefab = EngineHost.CreatePrefab("UIFrameworkTestPanel", typeof(UIView), typeof(TestPanel));
		// Registers the prefab under the bundle directory plus its name, so that loading by the
		// bare name can find it.
		EngineHost.RegisterResource(UIViewName.BUNDLE_DIR + "/UIFrameworkTestPanel", prefab);
		GameObject container = new GameObject("ContainerNormal");
		GameObject opened = null;

		// The callback keeps the created object so it can be compared with the panel found by
		// name.
		UIViewSwitcher.LoadToState(container.transform, "UIFrameworkTestPanel", ViewState.Show, "hello", false, false, false, o => opened = o, false);

		UIView view = UIViewManager.FindPanel("UIFrameworkTestPanel");
		Assert.NotNull(view);
		Assert.Same(view.gameObject, opened);
		Assert.Same(container.transform, view.transform.parent);
		Assert.True(view.IsShow && view.gameObject.activeSelf);
		TestPanel panel = view.GetComponent<TestPanel>();
		Assert.Equal("hello", panel.Data);
		// UpdateUI already sees "hello" between the two show hooks, so Data is set before the
		// panel is shown.
		Assert.Equal(new[] { "OnBeforeShow", "UpdateUI hello", "OnAfterShow" }, panel.calls);

		MainController.CloseUIToView("UIFrameworkTestPanel", true, false, true);
		// Closing must run the hide hook last and unregister the panel, so a later lookup by name
		// returns null.
		Assert.Equal("OnBeforeHide", panel.calls[panel.calls.Count - 1]);
		Assert.Null(UIViewManager.FindPanel("UIFrameworkTestPanel"));
	}
}
