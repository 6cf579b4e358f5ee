/*
 * Registry of validators that runs them on demand. Init registers the "pet" validator once;
 * ValidData raises OnVaildFail for each failure, while ValidDataOK returns the combined result.
 * Both pass when the base_game_data "vType" switch is off. OnDestroy resets the registry so that
 * the next Init builds it again.
 */
using System;
using System.Collections.Generic;
using DB;

namespace midetec
{
	public class ValidationTool
	{
		public Action OnVaildFail;
		protected XorInt isInit = 0;
		protected XorInt isOpen = 1;
		protected Dictionary<string,ValidationObject> _dic = new Dictionary<string, ValidationObject>(); 
		public ValidationTool ()
		{

		}

		public virtual bool IsOpen ()
		{
			Base_game_data bgd = DBManager.I.DBH.SelectFirstDB<Base_game_data>("base_game_data", "name='vType'", string.Empty);
			// Validation is on only when the "vType" row's data is exactly "1".
			return bgd.data.Equals("1");
		}

		public virtual void Init ()
		{
			// isInit guards against registering validators twice; OnDestroy sets it back to 0.
			if (0 == this.isInit) {
				this.isInit = 1;
				
				this._dic = new Dictionary<string, ValidationObject> ();
				this._dic.Add ("pet", new ValidationObject_BasePet ());
			}
		}

		public void ValidData ()
		{
			this.Init ();
			if (this.IsOpen() && this.IsInit ()) {
				//进行验证
				foreach (ValidationObject vo in this._dic.Values) {
					// OnVaildFail fires once for each failing validator, so several failures mean
					// several calls.
					if (!vo.IsValid ()) {
						if (this.OnVaildFail != null) {
							this.OnVaildFail ();
						}
					}
				}
			}
		}
		
		public bool ValidDataOK ()
		{
			this.Init ();
			// Returns false at the first failing validator, and true when validation is off.
			if (this.IsOpen() && this.IsInit ()) {
				//进行验证
				foreach (ValidationObject vo in this._dic.Values) {
					if (!vo.IsValid ()) {
						return false;
					}
				}
			}

			return true;
		}

		public void OnDestroy ()
		{
			foreach (ValidationObject vo in this._dic.Values) {
				vo.OnDestroy ();
			}
			
			this.isInit = 0;
			this._dic.Clear ();
			this.OnVaildFail = null;
		}

		public virtual bool IsInit ()
		{
			return 1 == this.isInit;
		}
	}
}
