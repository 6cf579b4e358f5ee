/*
 * Parses the server's JSON for the KOB stages into plain holder objects: the qualifying stage, the
 * round-of-16-to-final bracket, the end push, a player's formation view and one match record. Each
 * class has one SetData that creates fresh lists, walks the named JSON arrays in order and passes
 * each element to the matching value object's own SetData. A second call therefore replaces
 * earlier contents rather than merging with them. Keys tested through the IDictionary cast are
 * optional and leave an empty list when absent; the other keys are read with no presence check.
 * JSON numbers are parsed from their string form with int.Parse.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

////大乱斗报名资格赛
public class KOBQualifyingResultData
{
	public List<FSServerVo> fsServerVo;
	public List<FSRecordVo> listRecord;
	public string firstAwards;
	public void SetData(JsonData data)
	{
		// servers, records and firstAwards are read without a presence check, unlike the optional
		// keys in the classes below; list order follows the JSON arrays.
		int n = data["servers"].Count;
		fsServerVo = new List<FSServerVo>();
		for (int i = 0; i < n; i++)
		{
			FSServerVo vo = new FSServerVo();
			vo.SetData(data["servers"][i]);
			fsServerVo.Add(vo);
		}

		n = data["records"].Count;
        listRecord = new List<FSRecordVo>();
        for (int i = 0; i < n; i++)
        {
            FSRecordVo vo = new FSRecordVo();
            vo.SetData(data["records"][i]);
            listRecord.Add(vo);
        }
        // firstAwards is kept as the JSON value's string form and is not parsed.
        firstAwards = data["firstAwards"].ToString();
	}
}

////大乱斗16强~决赛
public class KOB16ToChampionData
{
	public List<UserFsGroup> list16;
	public int curR;
	public bool isPromotionR16;
	public bool isHaveBattle;
	public int myGroupId;
	public List<FSTeamVo> listMyTeam;
	public List<FSTeamVo> listEnemyTeam;
	public int gameNum;
	public void SetData(JsonData data)
	{
		// k counts how many r16 groups hold the current user's uid. Group uids are strings, so the
		// user's numeric uid is converted before comparing.
		int n = data["r16"].Count;
		int k = 0;
		list16 = new List<UserFsGroup>();
        gameNum = 0;
		for (int i = 0; i < n; i++)
		{
            UserFsGroup vo = new UserFsGroup();
			vo.SetData(data["r16"][i]);
			if (vo.uid1.Equals(DataPort.user.data.uid.ToString()) || vo.uid2.Equals(DataPort.user.data.uid.ToString()))
            {
				k++;
				// When several groups match, myGroupId ends as the id of the last one in array
				// order.
				myGroupId = vo.id;
			}
			//前8组为单数组
			if (i < 8 && !vo.uid1.Equals("0"))
			{
				// gameNum counts occupied seats, with "0" marking an empty one. uid1 counts only
				// in the first 8 groups, while uid2 counts in every group, so 16 fully occupied
				// groups give 8 + 16 = 24.
				gameNum += 1;
			}
			if (!vo.uid2.Equals("0"))
			{
				gameNum += 1;
			}
			list16.Add(vo);
		}
		// curR is the current round size, checked below against 16, 8, 4 and 2.
		curR = int.Parse(data["curR"].ToString());
		isPromotionR16 = k > 0;
		// A match is pending when the number of groups holding the user fits the round: 1 for 16,
		// 2 for 8, 3 for 4, 4 for 2. && binds tighter than ||, so each pair is one case. For
		// example, curR 8 with k 2 is true, and curR 8 with k 1 is false.
		isHaveBattle = curR == 16 && k == 1 || curR == 8 && k == 2 || curR == 4 && k == 3 || curR == 2 && k == 4;
		listMyTeam = new List<FSTeamVo>();
		// myTeam and enemyTeam are optional; when they are missing, the lists stay empty rather
		// than null.
		if (((IDictionary)data).Contains("myTeam"))
		{
			n = data["myTeam"].Count;
			for (int i = 0; i < n; i++)
			{
				FSTeamVo vo = new FSTeamVo();
                vo.SetData(data["myTeam"][i]);
				listMyTeam.Add(vo);
			}
		}
		listEnemyTeam = new List<FSTeamVo>();
		if (((IDictionary)data).Contains("enemyTeam"))
		{
			n = data["enemyTeam"].Count;
			for (int i = 0; i < n; i++)
			{
				FSTeamVo vo = new FSTeamVo();
                vo.SetData(data["enemyTeam"][i]);
				listEnemyTeam.Add(vo);
			}
		}
	}
}

////大乱斗结束推送
public class KOBEndData
{
	public List<FSUserVo> listUsers;
	public int curR;
	public List<User_pet> listUserPet;
    public List<string> listName;
    public List<string> listManito;
    public List<int> listUsersBet;
    public int canGet;
    public int  awards;
	public void SetData(JsonData data)
	{
        
        // Each user that has a userPet also adds its pet and its name to listUserPet and listName.
        // Those two lists stay aligned with each other but can be shorter than listUsers.
        int n = data["users"].Count;
		listUsers = new List<FSUserVo>();
        listUserPet = new List<User_pet>();
        listName = new List<string>();
		for (int i = 0; i < n; i++)
		{
            FSUserVo vo = new FSUserVo();
            vo.SetData(data["users"][i]);
            if(vo.userPet != null)
            {
                listUserPet.Add(vo.userPet);
                listName.Add(vo.userName);
            }
            listUsers.Add(vo);
		}
        listManito = new List<string>();
        // manito and usersBet are optional and stay empty when missing; usersBet entries are
        // parsed to int.
        if (((IDictionary)data).Contains("manito"))
        {
            n = data["manito"].Count;
            for (int i = 0; i < n; i++)
            {
                listManito.Add(data["manito"][i].ToString());
            }
        }
        listUsersBet = new List<int>();
        if (((IDictionary)data).Contains("usersBet"))
        {
            n = data["usersBet"].Count;
            for (int i = 0; i < n; i++)
            {
                listUsersBet.Add(int.Parse(data["usersBet"][i].ToString()));
            }
        }
        // canGet is required and parsed from its string form.
        canGet = int.Parse(data["canGet"].ToString());
	}
}

////大乱斗查看阵型数据
public class KOBFSUserInfo
{
	public FSUserVo userVo;
	public List<FSTeamVo> listTeam;
	public void SetData(JsonData data)
	{
		userVo = new FSUserVo();
		// Both user and team are read without a presence check.
		userVo.SetData(data["user"]);
		int n = data["team"].Count;
		listTeam = new List<FSTeamVo>();
		for (int i = 0; i < n; i++)
		{
			FSTeamVo vo = new FSTeamVo();
			vo.SetData(data["team"][i]);
			listTeam.Add(vo);
		}
	}
}

////大乱斗比赛结果数据
public class KOB16record
{
    public int win;
    public FSUserVo user1;
    public FSUserVo user2;
    public List<List<FSTeamVo>> listTeam1;
    public List<List<FSTeamVo>> listTeam2;

    public void SetData(JsonData data)
    {
        // win is parsed to int, and both players get fresh FSUserVo objects.
        win = int.Parse(data["win"].ToString());
        user1 = new FSUserVo();
        user1.SetData(data["user1"]);
        user2 = new FSUserVo();
        user2.SetData(data["user2"]);
        int i, j;
        // team1 and team2 are arrays of lineups, and each lineup is itself an array of FSTeamVo,
        // which gives a list of lists per side.
        int n = data["team1"].Count;
        listTeam1 = new List<List<FSTeamVo>>();
        int m;
        FSTeamVo vo;
        List<FSTeamVo> lineup = new List<FSTeamVo>();
        for (i = 0; i < n; i++)
        {
            // A new list per lineup keeps each entry of listTeam1 separate instead of pointing at
            // one shared list.
            lineup = new List<FSTeamVo>();
            m = data["team1"][i].Count;
            for (j = 0; j < m; j++)
            {
                vo = new FSTeamVo();
                vo.SetData(data["team1"][i][j]);
                lineup.Add(vo);
            }
            listTeam1.Add(lineup);
        }
        n = data["team2"].Count;
        listTeam2 = new List<List<FSTeamVo>>();
        for (i = 0; i < n; i++)
        {
            m = data["team2"][i].Count;
            lineup = new List<FSTeamVo>();
            for (j = 0; j < m; j++)
            {
                vo = new FSTeamVo();
                vo.SetData(data["team2"][i][j]);
                lineup.Add(vo);
            }
            listTeam2.Add(lineup);
        }
    }
}
