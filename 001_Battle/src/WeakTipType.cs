/// <summary>
/// What opens a function and its weak guide (Base_openFunc.openType): a level, accepting a
/// mission, or completing it.
/// </summary>
public enum WeakTipType
{
	Lv = 1,
	MissionAccept = 2,
	MissionComplete = 3,
}
