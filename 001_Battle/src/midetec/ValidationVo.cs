/*
 * Holds one object for a validator to check; OnDestroy releases it.
 */
namespace midetec
{
	public class ValidationVo
	{
		public object validObj;
		public ValidationVo ()
		{
		}	

		public virtual void SetData (object obj)
		{
			this.validObj = obj;
		}

		public virtual void OnDestroy ()
		{
			this.validObj = null;
		}
	}
}
