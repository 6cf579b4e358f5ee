/*
 * Holds a raw property string and parses it into LitJson data on first read, then caches the
 * result.
 */
namespace GM
{
    using System;
    using LitJson;
    using SimpleSQL;

    public class Base_actionGet
    {
        //增加属性(以,分割)
        public string property;//:"level,100

        /// <summary>
        /// Set on the first read of propertyData so parsing happens only once; later changes to
        /// property are not reparsed.
        /// </summary>
        bool isSetPro = false;

        LitJson.JsonData _propertyData;
        public LitJson.JsonData propertyData
        {
            get
            {
                if (!isSetPro)
                {
                    isSetPro = true;
                    // The literal "NULL" or an empty string gives an empty JsonData without
                    // parsing.
                    if (property.Equals("NULL") || property.Equals(string.Empty))
                    {
                        _propertyData = new LitJson.JsonData();
                    }
                    else
                    {
                        _propertyData = JsonMapper.ToObject(property);
                    }
                }
                return _propertyData;
            }
        }
    }
}
