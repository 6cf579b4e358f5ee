/*
 * Connects the walk world to the socket server. InitEventListener registers handlers for server
 * pushes and stores this instance's RemoteRoleManager in the static RM, so the static helpers act
 * on the most recently initialised instance and do nothing before it. The SR handler reads a
 * message made of tagged sections: B@ updates remote roles, L@ removes a role that left, C@ clears
 * all roles and requests the current town again, D@ and E@ load treasure chest data and its timer,
 * F@ clears remote roles, and R1@ to R3@ drive the treasure UI. LeaveRoom(true) sets isLeaving,
 * which makes SR ignore pushes until BroadcastMoveData clears it again.
 */
using LitJson;
using Server;
using UnityEngine;

namespace DORVILIO.Walk.Net
{
    public class WalkServerAPI 
    {
        /// <summary>
        /// Static copy of the manager of the latest InitEventListener call, used by the static
        /// helpers.
        /// </summary>
        static RemoteRoleManager RM;
        RemoteRoleManager roleManager = new RemoteRoleManager();

        public WalkServerAPI()
        {
            
        }

        string GetUID(JsonData json)
        {
            return json["uid"].ToJson();
        }

        /// <summary>
        /// Returns the text after the first occurrence of tag, up to the next '^' or the end of the
        /// string. With "L@77^B@x" and tag "L@", start is 2 and end is 4, giving "77". Callers
        /// check that the tag is present first; otherwise start would be tag.Length - 1.
        /// </summary>
        static string TagValue(string msg, string tag)
        {
            var start = msg.IndexOf(tag) + tag.Length;
            var end = msg.IndexOf('^', start);
            return end < 0 ? msg.Substring(start) : msg.Substring(start, end - start);
        }
         

        public void InitEventListener()
        { 
            RM = roleManager;
            // Only checks for a uid; "SE" is registered again at the end of this method with a
            // handler that forwards equipment data.
            SocketServer.AddHandleOnce("SE", j => {
                if (!j.Contains("uid"))
                {
                    return;
                }
            });

            // SL and SN both remove the remote role named by uid.
            SocketServer.AddHandleOnce("SL", j => {
                if (!j.Contains("uid"))
                {
                    return;
                }
                roleManager.RemoveRemoteRole(GetUID(j));
            });

            SocketServer.AddHandleOnce("SN", j => {
                if (!j.Contains("uid"))
                {
                    return;
                }
                roleManager.RemoveRemoteRole(GetUID(j));
            });

            SocketServer.AddHandleOnce("SR", j => {
                if (!j.Contains("d"))
                {
                    return;
                }
                // Pushes that arrive after LeaveRoom(true) and before the next move broadcast are
                // dropped.
                if (isLeaving) return;
                var msg = (string)j["d"];

                if (msg.Trim().Equals(string.Empty)) return;
                // Only the "B@" markers are removed; every '^'-separated piece of the remaining
                // message goes to UpdateRemoteRole. The tag checks below also work on this edited
                // msg, one after another.
                if (msg.IndexOf("B@") > -1)
                {
                    msg = msg.Replace("B@", string.Empty);
                    var arr = StringExtensions.ToArray(msg, '^', true, true);
                    for (int i = 0; i < arr.Length; i++)
                    {
                        roleManager.UpdateRemoteRole(arr[i]);
                    }
                }

                // The text after the tag, up to the next '^', is used as the leaving uid.
                if (msg.IndexOf("L@") > -1)
                {
                    // The uid is read before the marker is removed. If msg is empty once the
                    // markers are gone, the handler returns, and the tag checks after this one are
                    // skipped.
                    var leaveUid = TagValue(msg, "L@");
                    msg = msg.Replace("L@", string.Empty);
                    if (msg.Equals(string.Empty))
                    {
                        return;
                    }
                    roleManager.RemoveRemoteRole(leaveUid);
                }

                if (msg.IndexOf("C@") > -1)
                {
                    // Clears every remote role, then asks the server to go to the current scene's
                    // town again.
                    if (RM != null) RM.RemoveRemoteAll();

                    var data = new JsonData();
                    data["town"] = ControllerMap.curSence;
                    SocketController.api("Main.GotoTown", data);
                }

                if (msg.IndexOf("D@") > -1)
                {
                    msg = msg.Replace("D@", string.Empty);
                    var arr = StringExtensions.ToArray(msg, '^', true, true);

                    // When the chest controller exists and there are at least 10 entries, every
                    // chest is hidden before the new entries load.
                    if (GulfTreasureChestContorller.instance != null && arr.Length >= 10)
                    {
                        GulfTreasureChestContorller.instance.HideAllChest();
                    }
                    // Each '^' entry is split on '|' and passed to the chest loader, and then the
                    // chest view is refreshed.
                    for (int i = 0; i < arr.Length; i++)
                    {
                        DataPort.chest.LoadUserChestCommon(StringExtensions.ToArray(arr[i], '|', true, true));
                    }
                    if (GulfTreasureChestContorller.instance != null)
                        GulfTreasureChestContorller.instance.UpdateChest();
                } 

                if (msg.IndexOf("E@") > -1)
                {
                    var et = TagValue(msg, "E@");
                    msg = msg.Replace("E@", string.Empty);
                    // Throws if the value after the E@ tag, up to the next '^', is not an integer.
                    DataPort.chest.chestET = (int.Parse(et)); 
                }

                if (msg.IndexOf("F@") > -1)
                {
                    ClearRemotes();
                }

                if (msg.IndexOf("R1@") > -1)
                {
                    if (GulfTreasure.instance != null)
                        GulfTreasure.instance.ShowChestTime();
                }

                if (msg.IndexOf("R2@") > -1)
                {
                    // With the treasure UI open only its effect is shown. Otherwise the first '|'
                    // field is shown in colour before a localized text, in a goto tip with
                    // closeTime 10.
                    if (GulfTreasure.instance != null)
                        GulfTreasure.instance.ShowEffChest();
                    else
                    {
                        var data2 = msg.Replace("R2@", string.Empty);
                        var addData2 = StringExtensions.ToArray(data2, '|', true, true);
                        var td2 = new TipGotoData();
                        td2.info = "<color=#FFF36EFF>" + addData2[0] + "</color>" + Language.Get(28006);
                        td2.tipGotoType = TipGotoType.GulfTreasure;
                        td2.closeTime = 10;
                        DataPort.tip.ViewGoto(td2);
                    }
                }
                if (msg.IndexOf("R3@") > -1)
                {
                    Debug.Log(msg);
                    var data2 = msg.Replace("R3@", string.Empty);
                    var addData2 = StringExtensions.ToArray(data2, '|', true, true);

                    // A second '|' field, when present, sets buyChestET.
                    if (addData2.Length>1)
                    {
                        DataPort.chest.buyChestET = int.Parse(addData2[1]); 
                    }
                    // With the treasure UI open a tip with no button is shown, with closeTime 120.
                    // Otherwise the name is kept in GulfTreasure.tipR3Name.
                    if (GulfTreasure.instance != null)
                    {
                        var td3 = new TipGotoData();
                        td3.info = "<color=#FFF36EFF>" + addData2[0] + "</color>" + Language.Get(28006);
                        td3.isShowBtn = false;
                        td3.closeTime = 120;
                        DataPort.tip.ViewGoto(td3);
                    }
                    else
                    {
                        GulfTreasure.tipR3Name = addData2[0];
                    }
                    
                }
            });

            SocketServer.AddHandleOnce("SE", j =>
            {
                if (!j.Contains("uid"))
                {
                    return;
                }
                roleManager.UpdateRemoteRoleEquie(GetUID(j), EquieData.FromJsonData(j));
            });
        }

        public static void clearRoles()
        {
            if (RM != null) RM.RemoveRemoteAll();
        }

        /// <summary>
        /// Removes the handlers for each code registered in InitEventListener.
        /// </summary>
        public void CleanEventListener()
        {
            SocketServer.RemoveAll("SE");
            SocketServer.RemoveAll("SN");
            SocketServer.RemoveAll("SL");
            SocketServer.RemoveAll("SR");
            SocketServer.RemoveAll("SG");
            SocketServer.RemoveAll("SE");
        }

        public static void GetMoveData()
        {
        }

        static bool isLeaving = false;
        /// <summary>
        /// 广播角色移动信息
        /// </summary>
        public static void BroadcastMoveData(WalkData data)
        {
            // Nothing is sent without local user data, and isLeaving then stays as it was.
            if (DataPort.user == null || DataPort.user.data == null)
            {
                return;
            }
            var json = new JsonData();
            SocketController.api2(WalkCmds.BROADCAST_WALK, data.ToJsonData(json), j =>
            {
            }, true);
            // Cleared right after the send call, so the SR handler accepts pushes again.
            isLeaving = false;
        }

        /// <summary>
        /// 角色Action
        /// </summary>
        public static void ACT(string data)
        {
            // Sends the given text unchanged under "d" with the action command.
            if (DataPort.user == null || DataPort.user.data == null)
            {
                return;
            }
            var json = new JsonData();
            json["d"] = data;
            SocketController.api2(WalkCmds.BROADCAST_ACT, json, j =>
            {
            }, true);
        }

        /// <summary>
        /// Fills a single JsonData with tosig and town, then with "d" from WalkData and with eh, eb
        /// and ew from EquieData, and sends it with the enter command.
        /// </summary>
        public static void EnterRoom(WalkData data,EquieData equie)
        {
            var json = new JsonData();
            json["tosig"] = "SE";
            json["town"] = ControllerMap.curSence;
            SocketController.api(WalkCmds.ENTER_WORLD, equie.ToJsonData(data.ToJsonData(json)), j =>
            { 
            }, true);
        }

        public static void LeaveRoom(bool del = false)
        {
            // With del, remote roles are cleared and the server is told about the leave. Without
            // it, the roles are only hidden and can be brought back with ShowRemotes.
            if (del)
            {
                isLeaving = true;
                ClearRemotes();
                var json = new JsonData();
                SocketController.api2(WalkCmds.LEAVE_WORLD, json, j =>
                {
                }, true);
            }
            else HideRemotes();
        }

        /// <summary>
        /// The three static helpers do nothing until InitEventListener has set RM.
        /// </summary>
        public static void HideRemotes()
        {
            if (RM != null) RM.HideRemoteAll();
        }

        public static void ShowRemotes()
        {
            if (RM != null) RM.ShowRemoteAll();
        }

        public static void ClearRemotes()
        {
            if (RM != null) RM.RemoveRemoteAll();
        }
    }
}
