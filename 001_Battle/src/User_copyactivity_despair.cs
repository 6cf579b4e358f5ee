/*
 * Holds a player's progress on one despair activity chapter and loads Base_copyactivity_despair
 * lazily by cid until clearBaseData. setData parses the integers from text, so numeric strings are
 * accepted. The pass flag, however, is read from the lowercase key ispass as a JSON boolean.
 */
using LitJson;

public class User_copyactivity_despair
{

    public User_copyactivity_despair() { }
    public User_copyactivity_despair(JsonData data)
    {
        setData(data);
    }

    private Base_copyactivity_despair tData;

    //extended properties for the class
    public int id { get; set; }
    public int uid { get; set; }
    public int cid { get; set; }
    public int chapter { get; set; }
    public bool isPass { get; set; }
    public int num { get; set; }
    public Base_copyactivity_despair baseData
    {
        get
        {
            if (tData == null)
            {
                tData = DB.DBManager.I.DBH.SelectFirstDB<Base_copyactivity_despair>("base_copyactivity_despair", "id=" + cid);
            }
            return tData;
        }
    }

    public void clearBaseData()
    {
        tData = null;
    }

    public void setData(JsonData data)
    {

        id = int.Parse(data["id"].ToString());
        uid = int.Parse(data["uid"].ToString());
        cid = int.Parse(data["cid"].ToString());
        chapter = int.Parse(data["chapter"].ToString());
        // The key is ispass, not isPass, and the bool cast throws when the value is a number such
        // as 1.
        isPass = (bool)data["ispass"];
        num = int.Parse(data["num"].ToString());
    }
}
