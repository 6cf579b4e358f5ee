/*
 * Base class for one validation check: it holds an optional ValidationVo, and IsValid reports
 * false until a subclass overrides it.
 */
namespace midetec
{
	public class ValidationObject
	{
		protected ValidationVo vo;
		public ValidationObject ()
		{
		}
		
		public virtual void SetData (ValidationVo vo)
		{
			this.vo = vo;
		}
		
		public virtual bool IsValid ()
		{
			return false;
		}
		
		public bool IsInit ()
		{
			// True only after SetData has received a non-null vo, and false again after OnDestroy.
			return null != this.vo;
		}

		public void OnDestroy ()
		{
			this.vo = null;
		}
	}
}
