/*
 * A single reset call, made before an effect returns to its pool.
 */
using UnityEngine;

namespace M.Effect
{
	/// <summary>
	/// 用于唯一特效区分回收包体数据
	/// </summary>
	public interface IResetDataBeforePool {
		void ResetDataBeforePool();
	}
}
