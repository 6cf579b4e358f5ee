/// <summary>
/// Keys of the two parts of an answer that comes as a head and a body (e.g. act.getAffiche).
/// </summary>
public static class D
{
	public const string HEAD = "head";
	public const string BODY = "body";
}
