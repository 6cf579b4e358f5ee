/*
 * Holds one ranking record parsed from LitJson data by SetData, which reads rank, userName,
 * serverName, hurt and awards from their string forms; uid and gid are left untouched.
 */
using LitJson;
/// <summary>
/// 记录(数据类型)
/// </summary>
public class FSRecordVo
{
    public int rank;
    public string uid;
    public int gid;
    public string userName;
    public string serverName;
    public float hurt;
    public string awards = string.Empty;

    public void SetData(JsonData data)
    {
        rank = int.Parse(data["rank"].ToString());
        userName = data["userName"].ToString();
        serverName = data["serverName"].ToString();
        hurt = float.Parse(data["hurt"].ToString());
        awards = data["awards"].ToString();
    }
}
