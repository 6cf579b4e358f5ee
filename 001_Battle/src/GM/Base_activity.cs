/*
 * Describes one activity row: schedule strings, sort order, tab group and a JSON property blob.
 * SetData fills the fields from a LitJson object and copies only the keys that are present. IsEnd
 * and HowDay compare days against either the server-open day count or the user's creation day, and
 * openType chooses which. The two property getters share one lazy parse that fills both cached
 * halves at once.
 */
namespace GM
{
using System;
	using System.Collections.Generic;
	using DB;
	using SimpleSQL;

	public class  Base_activity{
		/*ID*/
		[PrimaryKey]
		public int id {get; set;}
		/*排序*/
		public int sort {get; set;}
			
		/*页签分类*/
		public int group {get; set;}
		/*中文名*/
		public string name {get; set;}
		/* 活动的入口ID*/
		public string entrance {get; set;}
		/*活动展示结束时间*/
		public string time_show {get; set;}
		/*活动开始时间*/
		public string time_s {get; set;}
		/*活动结束时间*/
		public string time_e {get; set;}
		/*活动完全结束时间*/
		public string time_close {get; set;}

		/*是否开启活动总和*/
		public string is_activity_sum {get; set;}
		/*活动总和开启档次*/
		public int sum_start {get; set;}
		/* 开服活动类型*/
		public int openType {get; set;}
		/*天数*/
		public int days {get; set;}
		/*属性*/
		public string property {get; set;}

		/// <summary>
		/// openType 0 measures against DataPort.openServerTime and any other value against the
		/// user's CreateDay; the activity has ended once that count passes days.
		/// </summary>
		public bool IsEnd{
			get{
				if(openType == 0){
					return DataPort.openServerTime > days;
				}else{
					return DataPort.user.data.CreateDay > days;
				}
			}
		}

		/// <summary>
		/// Days left, computed as days minus the same counter IsEnd uses; days 7 with the counter
		/// at 5 gives 2, and the value goes negative after the end.
		/// </summary>
		public int HowDay{
			get{
				if(openType == 0){
					return days - DataPort.openServerTime;
				}else{
					return days - DataPort.user.data.CreateDay;
				}
			}
		}

		/// <summary>
		/// Parses an exact "yyyy-MM-dd HH:mm:ss" string, with whitespace allowed, and converts it
		/// through Func.ConvertDateTime2Long; any other format makes ParseExact throw.
		/// </summary>
		public long changeTimer(string timer){
			DateTime tex = DateTime.ParseExact(timer,"yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
			return Func.ConvertDateTime2Long(tex);
		}
			
		/// <summary>
		/// A key that is absent leaves the current field value untouched, so partial JSON can
		/// update an existing instance.
		/// </summary>
		public void SetData(LitJson.JsonData data){
			System.Collections.IDictionary d = data;
			if(d.Contains("id")){
				id = (int)data["id"];	
			}	
			if(d.Contains("sort")){
				sort = (int)data["sort"];	
			}	
			if(d.Contains("group")){
				group = (int)data["group"];	
			}	
			if(d.Contains("name")){
				name = data["name"].ToString();	
			}	
			if(d.Contains("entrance")){
				entrance = data["entrance"].ToString();	
			}	
			// Time fields are also skipped when the key is present but its value is null, which
			// keeps the previous string.
			if(d.Contains("time_show") && data["time_show"] !=null)
            {
				time_show  = data["time_show"].ToString();	
			}	
			if(d.Contains("time_s") && data["time_s"] !=null)
            {
				time_s = data["time_s"].ToString();	
			}	
			if(d.Contains("time_e") && data["time_e"] !=null)
            {
				time_e = data["time_e"].ToString();	
			}	
			if(d.Contains("time_close") && data["time_close"] !=null)
            {
				time_close = data["time_close"].ToString();	
			}	
			if(d.Contains("is_activity_sum")){
				is_activity_sum = data["is_activity_sum"].ToString();	
			}	
			if(d.Contains("sum_start")){
				sum_start = (int)data["sum_start"];	
			}	
			if(d.Contains("days")){
				days = (int)data["days"];	
			}	
			if(d.Contains("property")){
				property = data["property"].ToString();	
			}
			if(d.Contains("openType")){
				 // The JSON flag is a boolean: true stores openType 1 and false stores 0, and this
				 // value picks the counter used by IsEnd and HowDay.
				 if((bool)data["openType"]){
					openType = 1;
				}
				else{
					openType = 0;
				}
			}
		}

		/// <summary>
		/// Shared by both property getters; whichever getter is read first parses property and
		/// fills both caches.
		/// </summary>
		bool isSetPro = false;

		LitJson.JsonData _propertyDataSeven;
		public LitJson.JsonData propertyDataSeven
		{
			get{
				if(!isSetPro){
					isSetPro = true;
					if (property.Equals("NULL") || property.Equals(string.Empty))
					{
						_propertyDataSeven = new LitJson.JsonData();
						_propertyDataOnce = new LitJson.JsonData();
					}
					else
					{
						// The parsed object's key "1" fills the seven cache and key "0" fills the
						// once cache.
						LitJson.JsonData json = LitJson.JsonMapper.ToObject(property);
						_propertyDataSeven = json["1"];
						_propertyDataOnce = json["0"];
					}
				}
				return _propertyDataSeven;
			}
		}

		LitJson.JsonData _propertyDataOnce;
		public LitJson.JsonData propertyDataOnce
		{
			get{
				if(!isSetPro){
					isSetPro = true;
					if (property.Equals("NULL") || property.Equals(string.Empty))
					{
						_propertyDataSeven = new LitJson.JsonData();
						_propertyDataOnce = new LitJson.JsonData();
					}
					else
					{
						LitJson.JsonData json = LitJson.JsonMapper.ToObject(property);
						_propertyDataSeven = json["1"];
						_propertyDataOnce = json["0"];
					}
				}
				return _propertyDataOnce;
			}
		}

	}
}
