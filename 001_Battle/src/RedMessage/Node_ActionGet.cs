/*
 * Red when the user's actGet value contains "0"; otherwise it defers to the base check.
 */
using System;

namespace RedMessage
{
	public class Node_ActionGet : Node_Red
	{
		public override bool GetSelfRed()
		{
			if (DataPort.user.GetUser().actGet.Contains("0"))
			{
				return true;
			}
			return base.GetSelfRed();
		}
	}
}
