using UnityEngine;
using System.Collections.Generic;

public class GameVO {
	public GameVO() { }
	public static Dictionary<string, int> channelC = new Dictionary<string, int>();             //safebox玩家  
	public static bool isST = false;
	private static bool isTest = false;                                                        //是否是测试站	
	public static void setEnv(int Env){
	}	
	/// <summary>
	///用户目前冻结的游戏状态:0.启动游戏 1.发送邮件 2.查找账号 3.获得user数据 4.本地加载数据 5.服务端加载数据 6. 重置游戏数据 7.接受GM命令 8.战斗中 9.城镇条件下 10.服务器维护(连通,成功，失败，断开，刷新)失败需要重新连接。 11.发送战报开关 12.返回世界地图 13.进入地下城 14.免战 15. 背包
	/// </summary>
	public static GameStatus status = GameStatus.OutWorld; //登录状态
	/// <summary>
	/// world集群IP
	/// </summary>
	public static string WorldIP = ServerConfig.WORLD_IP ;
	/// <summary>
	/// world集群Port
	/// </summary>
	public static int WorldPort = ServerConfig.WORLD_PORT;
	/// <summary>
	/// 服务器区Manua的Id  选择区服时候，可把不同区服的Manua Id存到这里。用于创角色，进入游戏
	/// </summary>
	public static int zoneManuaid = 0; //login 时候赋值，如果262144
	public static int zoneid = 0;      //当前服务器的Id。
	public static int WorldPortT = 8201;
	public static int zoneManuaidT = 2;
	public static string IP="127.0.0.1"; //保存当前的玩家登录的IP
	public static int Port=7006;         //保存当前玩家登录的Port
	public static bool curStatus=true;   //是否忽略登录账号的错误判定，直接登录世界服务器，开启忽略时，我们将以账户ID 1001直接通过登录验证
	public static string paysecret="PAY_SECRET_PLACEHOLDER";//用户支付密码类
	public static long LAST_NETWORK_LATENCY = 0;   //当前网络延迟
	public static long TIME_SERVER_TIMESTAMP = 0;  //世界服务器维护提示时间
	/// <summary>
	/// Only values 0 to 6 exist. The numbered lists in the summary and trailing notes do not match
	/// these values.
	/// </summary>
	public enum GameStatus{//用户目前冻结的游戏状态:0.启动游戏 1.发送邮件 2.查找账号 3.获得user数据 4.本地加载数据 5.服务端加载数据 6. 重置游戏数据 7.接受GM命令 8.战斗中 9.城镇条件下 10.服务器维护(连通，成功，失败)失败需要重新连接。 11.发送战报开关 12.返回世界地图 13.进入地下城 15. 背包
		OutWorld = 0,//账号 选择区服 11-连接服务器状态改变
		InWorld = 1, //选择角色界面 12-同意状态
		OutGame = 2, //退出游戏 13-组队
		InGame = 3,  //进入游戏， 14-免战
		InFight=4,   //战斗界面  15-背包
		InTown=5,    //天空之城  16-冠军叠代状态
		InMain = 6,  //进入游戏主界面
	}
	public static string version = "1";

	public static string updateHost = "http://update.example/";
}
