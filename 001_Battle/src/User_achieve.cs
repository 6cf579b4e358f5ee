/*
 * Holds one achievement record from server JSON and loads its config row lazily. SetData reads all
 * six keys unconditionally and resets the cached row, so the next baseData read queries
 * base_achieve with the new aid.
 */
using GM;
using DB;
using LitJson;

public class User_achieve
{
    private Base_achieve _baseData = null;
    // 构造方法
    public User_achieve(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }
    public int aid { get; set; }
    public int type { get; set; }
    public int progress { get; set; }
    public int status { get; set; }

    public Base_achieve baseData
    {
        get
        {
            if (_baseData == null)
            {
                // A non-null result is cached; a null result is not, so the query runs again on
                // the next read.
                _baseData = DBManager.I.DBH.SelectFirstDB<Base_achieve>("base_achieve", "id=" + aid, string.Empty);
            }
            return _baseData;
        }
    }

    /// <summary>
    /// Makes the next baseData read query the database again.
    /// </summary>
    public void clearBase()
    {
        _baseData = null;
    }
    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        aid = (int)data["aid"];
        type = (int)data["type"];
        progress = (int)data["progress"];
        status = (int)data["status"];
        _baseData = null;
    }
}
