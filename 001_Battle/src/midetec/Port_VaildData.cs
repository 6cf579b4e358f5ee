/*
 * Registers a single validation entry keyed "pet", and only on the first Init call. IsOpen reads
 * the vType row of base_game_data and returns true only when its data is "1".
 */
using DB;
using System;
using System.Collections.Generic;

namespace midetec
{
	public class Port_VaildData : ValidationTool
	{
		protected XorInt _isInit = 0;

		public override void Init()
		{
			base.Init();
			if (this._isInit != 0)
			{
				return;
			}
			this._isInit = 1;
			this._dic = new Dictionary<string, ValidationObject>
			{
				{
					"pet",
					new ValidationObject_BasePet()
				}
			};
		}

		public override bool IsOpen()
		{
			Base_game_data data = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_game_data>("base_game_data", "name='vType'", "");
			return data.data.Equals("1");
		}

		public override bool IsInit()
		{
			return this._isInit == 1;
		}
	}
}
