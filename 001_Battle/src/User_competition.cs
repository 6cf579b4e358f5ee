/*
 * Plain holder of a player's competition standing with auto-properties and no parsing, so whatever
 * creates it must fill each property; uid is a string here.
 */
using LitJson;
using SimpleSQL;

public class User_competition
{
    
    public User_competition()
    {
    }
    
    public string uid { get; set; }
    public string challenge { get; set; }
    public int count { get; set; }
    public int score { get; set; }
    public int rank { get; set; }
    public int time { get; set; }
    public int winCount { get; set; }
    public int failCount { get; set; }
    public int lastRank { get; set; }
    public string missionPrizeFlag { get; set; }
    public int addCount { get; set; }
    public int isNew { get; set; }
}
