/*
 * Names a seven-day type and gives an example text for it. The row is keyed by id and filled from
 * LitJson by SetData.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;
public class Base_seven_type
{
        public Base_seven_type(JsonData json)
        {
                // 解析
                SetData(json);
        }
        
        
        #region Parser
        [PrimaryKey]
        public int id { get; set; }
        public string name { get; set; }
        public string example { get; set; }
  
        /// <summary>
        /// Every key is optional, and a missing one leaves 0 or null. id goes through int.Parse, so
        /// it may arrive as a JSON number or as a numeric string.
        /// </summary>
        public void SetData(JsonData json)
        {
                if (((IDictionary)json).Contains("id"))
                {
                        this.id = int.Parse(json["id"].ToString());
                }
                if (((IDictionary)json).Contains("name"))
                {
                        this.name = json["name"].ToString();
                }
                if (((IDictionary)json).Contains("example"))
                {
                        this.example = json["example"].ToString();
                }
        }
        #endregion
}
