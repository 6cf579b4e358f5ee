/// <summary>
/// Settings of the Live2D models.
/// </summary>
public static class LAppDefine
{
	/// <summary>
	/// Logs every touch event of a model.
	/// </summary>
	public const bool DEBUG_LOG = false;
}
