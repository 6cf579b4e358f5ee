using System.Collections;

namespace AssetBundles
{
	/// <summary>
	/// A step of bundle loading that AssetBundleManager updates every frame while it is in
	/// InProgressOperations. It can be yielded on in a coroutine until it is done.
	/// </summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		/// <summary>
		/// Moves the operation on; false once it needs no more updates.
		/// </summary>
		public abstract bool Update();

		public abstract bool IsDone();
	}
}
