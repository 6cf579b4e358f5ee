/*
 * Declares a room login call and a node entry call, both with empty bodies.
 */
using UnityEngine;
using Server.API;
using LitJson;
using Server.Net;
using Server.Tools;
using DebugTools;

namespace OldAPI
{
public class RoomAPI 
{
	public RoomAPI() {}
	public static void Login(string uid) {}

	public static void EnterNode(string gid,string path)
	{
	}
}
}
