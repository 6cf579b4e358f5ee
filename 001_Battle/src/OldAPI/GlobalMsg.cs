/*
 * Assembles request messages for all players or for given users in two shared static JsonData
 * objects. The caller's key and data go into an inner object, serialized to a JSON string that
 * becomes the data field of the outer object. The outer object also holds the uid, a route key, a
 * function name and, for the users form, the uids string. Each call clears and refills the same
 * objects, so the previous message's contents are overwritten.
 */
using LitJson;
using System;
using UnityEngine;

namespace OldAPI
{
    public class GlobalMsg
    {
        /// <summary>
        /// 前台向全服发送数据
        /// </summary>
        /// <param name="uid">玩家ID</param>
        /// <param name="key">消息标示码</param>
        /// <param name="data">消息内容</param>
        /// <param name="callback">回调函数</param>
        public static void SendGlobalMessage(string uid, int key, JsonData data, Action<JsonData> callback)
        {
            // ToJson turns the inner object into a string, so the outer data field carries text
            // rather than nested JSON.
            _data.Clear();
            _data["key"] = key;
            _data["data"] = data;

            msg.Clear();
            msg["uid"] = uid;
            msg["data"] = _data.ToJson();
            // Route key 3 with Game.boGlobal marks the all-players form; the users form uses 4
            // with Game.boUsers.
            msg["key"] = 3 + "";
            msg["func"] = "Game.boGlobal";
        }

        /// <summary>
        /// 前台向单个玩家发送数据
        /// </summary>
        /// <param name="uid">玩家ID</param>
        /// <param name="key">消息标示码</param>
        /// <param name="data">消息内容</param>
        /// <param name="uids">单个玩家UID</param>
        /// <param name="callback">回调函数</param>
        public static void SendUsersMessage(string uid, int key, JsonData data, string uids, Action<JsonData> callback)
        {
            _data.Clear();
            _data["key"] = key;
            _data["data"] = data;

            msg.Clear();
            msg["uid"] = uid;
            msg["uids"] = uids;
            msg["data"] = _data.ToJson();
            msg["key"] = 4 + "";
            msg["func"] = "Game.boUsers";
        }

        private static JsonData msg = new JsonData();
        private static JsonData _data = new JsonData();
    }
}
