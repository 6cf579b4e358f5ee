/// <summary>
/// 技能放大状态
/// </summary>
public enum SkillZoomState
{
	Null, //无状态
	StartZoom, //开始放大
	StartHold, //开始维持
	EndHold, //结束维持
}
