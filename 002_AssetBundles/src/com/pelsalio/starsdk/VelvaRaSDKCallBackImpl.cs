using System.Collections.Generic;

namespace com.pelsalio.starsdk
{
	/// <summary>
	/// Receiver of the platform SDK answers; SDKConnector.SetCallBack keeps one and VelvaRaSDK implements it.
	/// </summary>
	public interface VelvaRaSDKCallBackImpl
	{
		void InitCallback(bool success, string msg);
		void LoginCallback(bool success, string openid, string sessionkey, string msg);
		void PurchaseCallback(bool success, string msg);
		void PurchaseCanceledCallback();
		void LogoutCallback(bool success, string msg);
		void ExitCallback();
		void SkuCallback(List<StarSkuDetail> details);
		void OrderCheckCallback(string cporderid);
	}
}
