/*
 * Holds an ab and name pair that identifies an effect resource, read from and written to a JSON
 * object with "ab" and "name" keys; an empty name counts as having no data.
 */
using System;
using UnityEngine;
using LitJson;

namespace Battle
{
    /// <summary>
    /// 特效资源信息
    /// </summary>
    [System.Serializable]
    public class EffGobj
    {
        public string ab = string.Empty;
        public string name = string.Empty;

        public EffGobj()
        {
        }

        public EffGobj(string json)
        {
            // Any exception while parsing or reading a key is caught and logged, and any field not
            // yet read keeps its empty default.
            try
            {
                JsonData data = JsonMapper.ToObject(json);
                ab = data["ab"].ToString();
                name = data["name"].ToString();
            }
            catch
            {
                Debug.LogError("EffGobj json error");
            }
        }

        public int id
        {
            get
            {
                if (!hasData)
                {
                    Debug.LogError("No Data in EffGobj");
                    return 0;
                }
                // The hash of name serves as the id; with no name it logs an error and returns 0.
                return name.GetHashCode();
            }
        }

        public bool hasData
        {
            get { return !string.IsNullOrEmpty(name); }
        }

        public string ToJson()
        {
            // The braces are passed in as arguments because literal braces in a format string
            // would need doubling.
            return string.Format("{0}\"ab\":\"{1}\",\"name\":\"{2}\"{3}", "{", ab, name, "}");
        }
    }
}
