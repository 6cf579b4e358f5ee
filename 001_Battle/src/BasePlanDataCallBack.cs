/*
 * Sends the Plan.getData request with empty parameters and ignores the reply.
 */
using LitJson;
using UnityEngine;

public class BasePlanDataCallBack : IBasePlanDataCallBack
{
	public void CallForBasePlan(int pid)
	{
		SocketController.api("Plan.getData", new JsonData(), delegate(JsonData d)
		{
		}, true);
	}
}
