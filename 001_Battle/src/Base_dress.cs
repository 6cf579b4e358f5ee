/*
 * Dress row that parses its property and propertyPlan strings into LitJson data on first access
 * and caches the result. All other fields are stored values with no logic.
 */
using SimpleSQL;
using LitJson;

public class Base_dress
{
    public Base_dress()
    {
    }

    [PrimaryKey]
    public int id { get; set; }
    public int suitId { get; set; }
    public string name { get; set; }
    public int quality { get; set; }
    public int part { get; set; }
    public int career { get; set; }
    public int sex { get; set; }
    public string property { get; set; }

    JsonData propertyData;
    public JsonData PropertyData
    {
        get
        {
            // Parses only when property is non-empty. For null or empty text this returns null on
            // every read. Once parsed, later changes to property are ignored. Invalid JSON throws
            // from JsonMapper.ToObject on each read.
            if (propertyData == null && !string.IsNullOrEmpty(property))
            {
                propertyData = JsonMapper.ToObject(property);
            }
            return propertyData;
        }
    }

    public int shopId { get; set; }
    public int achvId { get; set; }
    public int activityId { get; set; }
    public string info { get; set; }
    public string urlPic { get; set; }
    public string urlSwf { get; set; }
    public int vip { get; set; }
    public int isOpen { get; set; }
    public int isPokedex { get; set; }
    public int isPlan { get; set; }
    public string propertyPlan { get; set; }
    JsonData _planJsonData;
    /// <summary>
    /// Private; parses propertyPlan lazily under the same null-or-empty rule and the same caching.
    /// </summary>
    JsonData planJsonData
    {
        get
        {
            if (_planJsonData == null && !string.IsNullOrEmpty(propertyPlan))
            {
                _planJsonData = JsonMapper.ToObject(propertyPlan);
            }
            return _planJsonData;
        }
    }
}
