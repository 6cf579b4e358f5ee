/*
 * Describes one plan entry with name, property, prize, order value, type, start and end time text,
 * two info strings, status, picture and button numbers. It is filled from a LitJson object passed
 * to its only constructor. The id property carries SimpleSQL's PrimaryKey attribute, so it is the
 * key column when the type is used as a SimpleSQL table row. The time fields stay as text, and
 * nothing here converts them to dates.
 */
using System;
using System.Collections;
using LitJson;
using SimpleSQL;

[Serializable]
public class Base_plan
{
		/*** 
		 * 计划表
		   id
		   name
		   主战英雄
		   prize
		   o
		   计划类型
		   time_s
		   time_e
		   info
		   status
		   pic
		   btn
     */
		public Base_plan(JsonData json)
		{
				// 解析
				SetData(json);
		}
		
		#region Parser
        [PrimaryKey]
        public int id { get; set; }
        public string name { get; set; }
        public string property { get; set; }
        public string prize { get; set; }
        public int o { get; set; }
        public int type { get; set; }
        public string time_s { get; set; }
        public string time_e { get; set; }
        public string info { get; set; }
        public string info2 { get; set; }
        public int status { get; set; }
        public int pic { get; set; }
        public int btn { get; set; }
  
        /// <summary>
        /// Each key is looked up through the IDictionary view of the JsonData, and a missing key
        /// leaves its property untouched, at 0 or null on a fresh object. Integer fields go through
        /// ToString and int.Parse, so a JSON number 3 and a string "3" both give 3. A fractional or
        /// non-numeric value makes int.Parse throw FormatException part-way through, with the
        /// earlier fields already set.
        /// </summary>
        public void SetData(JsonData json)
        {
                if (((IDictionary)json).Contains("id"))
                {
                        this.id = int.Parse(json["id"].ToString());
                }
                if (((IDictionary)json).Contains("o"))
                {
                        this.o = int.Parse(json["o"].ToString());
                }
                if (((IDictionary)json).Contains("type"))
                {
                        this.type = int.Parse(json["type"].ToString());
                }
                if (((IDictionary)json).Contains("name"))
                {
                        this.name = json["name"].ToString();
                }
                if (((IDictionary)json).Contains("property"))
                {
                        this.property = json["property"].ToString();
                }
                if (((IDictionary)json).Contains("prize"))
                {
                        this.prize = json["prize"].ToString();
                }
                if (((IDictionary)json).Contains("time_s"))
                {
                        this.time_s = json["time_s"].ToString();
                }
                if (((IDictionary)json).Contains("time_e"))
                {
                        this.time_e = json["time_e"].ToString();
                }
                if (((IDictionary)json).Contains("info"))
                {
                        this.info = json["info"].ToString();
                }
                if (((IDictionary)json).Contains("info2"))
                {
                        this.info2 = json["info2"].ToString();
                }
                if (((IDictionary)json).Contains("status"))
                {
                        this.status = int.Parse(json["status"].ToString());
                }
                if (((IDictionary)json).Contains("pic"))
                {
                        this.pic = int.Parse(json["pic"].ToString());
                }
                if (((IDictionary)json).Contains("btn"))
                {
                        this.btn = int.Parse(json["btn"].ToString());
                }
        }
		#endregion
}
