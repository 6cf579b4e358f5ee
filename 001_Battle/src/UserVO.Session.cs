/*
 * Static fields hold one set of login, zone, channel and player values for the whole process, each
 * starting at the literal shown beside it.
 */
using UnityEngine;

public class UserVO
{
		//　玩家数据
		public static string openid = "0";
		public static string openpass = "0";
		public static string dsessionkey = "0";
		public static string sessionkey = "0";
		public static string zoneid = "0";
		public static string name = "test";
		public static string channelid = "0";//渠道标记
    public static int uid;//玩家ID
		public static string lastzone = "0";
    public static string zoneName = "星龙易接服";
}
