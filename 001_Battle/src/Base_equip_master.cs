/*
 * Equipment master row whose property string is turned into LitJson data once, on the first read
 * of propertyData, and then cached.
 */
using System;
using SimpleSQL;
using LitJson;

public class Base_equip_master
{
    public Base_equip_master()
    {

    }

    public int id { get; set; }

    public int type { get; set; }

    public int career { get; set; }

    public int quality { get; set; }

    public string property { get; set; }

    private bool isSetPro = false;
    private JsonData _propertyData;
    public JsonData propertyData
    {
        get
        {
            // isSetPro is set before parsing. If ToObject throws, later reads return null instead
            // of retrying. The text NULL or an empty string gives an empty JsonData, and a null
            // property throws on Equals.
            if (!isSetPro)
            {
                isSetPro = true;
                if (property.Equals("NULL") || property.Equals(string.Empty))
                {
                    _propertyData = new JsonData();
                }
                else
                {
                    _propertyData = JsonMapper.ToObject(property);
                }
            }
            return _propertyData;
        }
    }

    public int level { get; set; }

    public int minLevel { get; set; }

    public int maxLevel { get; set; }

    public int prevId { get; set; }
}
