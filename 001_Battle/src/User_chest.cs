/*
 * Holds a player's battle score chest record; SetData reads all five integer keys unconditionally,
 * so any missing key or non-integer value throws instead of leaving a default.
 */
using LitJson;

public class User_chest
{

    public User_chest(JsonData data) { SetData(data); }

    public int id { get; set; }
    public int uid { get; set; }
    public int integral { get; set; }       //玩家获得的战斗积分;
    public int oldIntegral { get; set; }
    public int num { get; set; }
    public void SetData(LitJson.JsonData data)
    {
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.integral = (int)data["integral"];
        this.oldIntegral = (int)data["oldIntegral"];
        this.num = (int)data["num"];

    }
}
