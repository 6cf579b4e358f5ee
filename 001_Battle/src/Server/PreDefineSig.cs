/*
 * Signal name strings: four local connection states, node-server request names, and message
 * broadcast names.
 */
namespace Server
{
    public static class PreDefineSig
    {
        /// <summary>
        /// The four local_ values share a prefix that keeps them apart from the node_, msg_ and
        /// sig_ names below.
        /// </summary>
        public const string SIG_CONNECT = "local_connect";

        public const string SIG_DISCONNECT = "local_disconnect";

        public const string SIG_TIMEOUT = "local_timeout";

        public const string SIG_NOTCONNECT = "local_notconnect";

        //与节点服务器得通讯
        public const string TOSIG_NODE_ENTER = "node_enter";
        /// <summary>
        /// Each node_ signal here is the string the node-server traffic is matched against, so
        /// changing one breaks that match.
        /// </summary>
        public const string TOSIG_NODE_GETUSERDATA = "node_getuserdata";
        public const string TOSIG_NODE_SENDUSERDATA = "node_senduserdata";
        public const string TOSIG_NODE_LEAVE = "node_leave";

        //广播消息
        public const string SIG_GLOBAL_MESSAGE = "msg_global";

        //向某些用户发送消息
        public const string SIG_USERS_MESSAGE = "msg_user";

        public const string SIG_BOUSERS = "sig_boUser";
    }
}
