/// <summary>
/// String constants naming login methods, passed as the type argument of SDKConnector.StarSDKLogin,
/// where None is the default.
/// </summary>
public class StarSDKLoginType
{

	public const string LoginType_None = "LoginType_None";
	public const string LoginType_GameCenter = "LoginType_GameCenter";
	public const string LoginType_Facebook = "LoginType_Facebook";
	public const string LoginType_Google = "LoginType_Google";

	public StarSDKLoginType()
	{
	}
}
