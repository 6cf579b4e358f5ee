/*
 * Button entry with id, zoneid, channelid and name, filled from LitJson by the constructor.
 */
using UnityEngine;
using SimpleSQL;
using LitJson;

public class Base_openbtn
	{
		public Base_openbtn(JsonData data) 
		{
			SetData (data);
		}

		[PrimaryKey]
		public int id{ get; set;}

		public int zoneid{ get; set;}
		
		public int channelid{ get; set;}
		
		public string name{ get; set;}

		/// <summary>
		/// Each field is set only when its key exists. The int fields need JSON integers for the
		/// (int) cast to succeed.
		/// </summary>
		public void SetData(JsonData data)  
		{
			if (data.Contains ("id"))
				id = (int)data ["id"];
			if (data.Contains ("zoneid"))
				zoneid = (int)data ["zoneid"];
			if (data.Contains ("channelid"))
				channelid = (int)data ["channelid"];
			if (data.Contains ("name"))
				name = data ["name"].ToString ();
		}
	}
