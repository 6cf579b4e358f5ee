/// <summary>
/// Button sound types, Click 0 and then Disable 1.
/// </summary>
public enum SoundBtnName
{
	//按钮类型：音效名称
	Click = 0, Disable,
}
