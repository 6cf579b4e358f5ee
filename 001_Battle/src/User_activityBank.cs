/*
 * Holds one bank-style activity record read from JSON. SetData needs every key and overwrites all
 * fields. The two comma fields, awards and status, are split into arrays, while firstTime and
 * isReturn are parsed from text, not cast.
 */
using System.Linq;
using LitJson;

public class User_activityBank
{
    public User_activityBank(JsonData data)
    {
        SetData(data);
    }

    public int id { set; get; } //id	积累集结令流水id
    public int uid { set; get; } //uid	对应user id
    public int onceDeposit { set; get; } //onceDeposit	一次存入数
    public int onceAward { set; get; } //onceAward	一次存入获得收益
    public int deposit { set; get; } //deposit	当前总存入
    public int income { set; get; } //income	当前总收益
    public string[] awards { set; get; } //awards	里程碑奖励标记状态，以逗号相连，6个钻石,每个对应阶段
    public string[] status { set; get; } //status	返利状态，以逗号间隔，对应累计存入和累计收益
    public int firstTime { set; get; } //firstTime	首次存入时间
    public bool isReturn { set; get; } //isReturn	利息返还标记，4天全利息无操作返还

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        onceDeposit = (int)data["onceDeposit"];
        onceAward = (int)data["onceAward"];
        deposit = (int)data["deposit"];
        income = (int)data["income"];
        // Split from the text form of the JSON value, one entry per stage, as the field comment
        // describes.
        awards = data["awards"].ToString().ToArray(',', true, true);
        status = data["status"].ToString().ToArray(',', true, true);
        firstTime = int.Parse(data["firstTime"].ToString());
        // bool.Parse ignores case, so a JSON boolean's "True" or "False" text parses the same as
        // lowercase text.
        isReturn = bool.Parse(data["isReturn"].ToString());
    }
}
