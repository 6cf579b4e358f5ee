// Stand-in for BestHTTP's AuthenticationTypes, the kind of a Credentials object (002_AssetBundles/src/BestHTTP/Authentication/Credentials.cs).
namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown
	}
}
