/*
 * Holds walk data for a remote role: InitData and SetData both load received data with
 * InitWithData, and Update advances it.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	internal class GhostRole
	{
		private Net.WalkData data = default(Net.WalkData);

		public Net.WalkData moveData => data;

		public void Update()
		{
			data.Update();
		}

		public void InitData(Net.WalkData recvData)
		{
			data.InitWithData(recvData);
		}

		public void SetData(Net.WalkData recvData)
		{
			data.InitWithData(recvData);
		}
	}
}
