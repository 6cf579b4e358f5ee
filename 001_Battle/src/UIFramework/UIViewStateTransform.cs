using UnityEngine.Events;

/// <summary>
/// The events of one state of a UIView (UIView.stateTransform is indexed by ViewState): before and
/// after the view enters the state, and after it leaves it. The panel prefab holds them with their listeners.
/// </summary>
[System.Serializable]
public class UIViewStateTransform
{
	public UnityEvent callBeforeEnterState = new UnityEvent();
	public UnityEvent callAfterEnterState = new UnityEvent();
	public UnityEvent callAfterLeaveState = new UnityEvent();
}
