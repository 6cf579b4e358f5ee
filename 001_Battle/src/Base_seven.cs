/*
 * Holds a seven-day entry with day number, page, property text, name, type and description.
 * SetData fills it from LitJson through the only constructor, and id is the SimpleSQL key.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class Base_seven
{
        public Base_seven(JsonData json)
        {
                // 解析
                SetData(json);
        }
        
        
        #region Parser
        [PrimaryKey]
        public int id { get; set; }
        public int days { get; set; }
        public int paging { get; set; }
        public string property { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string info { get; set; }
  
        /// <summary>
        /// Every key is optional, and an absent one leaves its default. Integers are read through
        /// ToString and int.Parse, so a day given as 3 or as "3" works either way. A value such as
        /// 3.5 or an empty string throws FormatException after the earlier fields are already set.
        /// </summary>
        public void SetData(JsonData json)
        {
                if (((IDictionary)json).Contains("id"))
                {
                        this.id = int.Parse(json["id"].ToString());
                }
                if (((IDictionary)json).Contains("days"))
                {
                        this.days = int.Parse(json["days"].ToString());
                }
                if (((IDictionary)json).Contains("paging"))
                {
                        this.paging = int.Parse(json["paging"].ToString());
                }
                if (((IDictionary)json).Contains("property"))
                {
                        this.property = json["property"].ToString();
                }
                if (((IDictionary)json).Contains("name"))
                {
                        this.name = json["name"].ToString();
                }
                if (((IDictionary)json).Contains("type"))
                {
                        this.type = int.Parse(json["type"].ToString());
                }
                if (((IDictionary)json).Contains("info"))
                {
                        this.info = json["info"].ToString();
                }
        }
        #endregion
}
