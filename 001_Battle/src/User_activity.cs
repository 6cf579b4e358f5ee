/*
 * Holds one activity record from JSON and answers whether a given reward id has been claimed, by
 * matching the id against the comma list in gets.
 */
using System.Linq;
using LitJson;

public class User_activity
{
    private string[] getarrs=null;
    public User_activity(JsonData d)
    {
        SetData(d);
    }
    public int id { get; set; }
    public int uid { get; set; }
    public int aid { get; set; }
    public string gets { get; set; }
    public int sum { get; set; }

    /// <summary>
    /// Compares values as strings; for example, gets "1,3" with sumID 3 returns true. A null or
    /// empty gets returns false without splitting, and the split result is cached in getarrs.
    /// </summary>
    public bool isGet(int sumID)
    {
        if(gets==null || gets == string.Empty)
        {
            return false;
        }
        if(getarrs == null)
        {
            getarrs = gets.ToArray(',', true, true);
        }
        for (int i = 0; i < getarrs.Length; i++)
        {
            if (getarrs[i] == sumID.ToString())
            {
                return true;
            }
        }
        return false;
    }
    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = int.Parse(d["uid"].ToString());
        aid = (int)d["aid"];
        gets = (string)d["gets"];
        sum = (int)d["sum"];
        // Cleared so that the next isGet call splits the new gets.
        getarrs = null;
    }
}
