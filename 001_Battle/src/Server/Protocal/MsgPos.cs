/*
 * Names the keys and command codes of a JSON message. MsgPos holds the keys, such as "0" for the
 * command and "1" for its parameters. MsgCmd holds the command values placed under "0", and
 * NetChannel and SocketServer build and read messages with the same literal keys.
 */
namespace Server.Protocal
{
    /// <summary>
    /// 数据协议包格式说明
    /// </summary>
    public class MsgPos
    {
        /// <summary>
        /// 操作码
        /// </summary>
        public const string GO_CMD = "0";
        /// <summary>
        /// 参数起始位置
        /// </summary>
        public const string GO_POS = "1";
        /// <summary>
        /// 标记
        /// </summary>
        public const string GO_MARK = "2";
        /// <summary>
        /// The messages NetChannel builds locally set this key to 0.
        /// </summary>
        public const string GO_ID = "id";
        public const string GO_API = "A";
        public const string GO_ARG = "P";
        public const string GO_PATH = "path";
    }

    /// <summary>
    /// 网络操作码
    /// </summary>
    public class MsgCmd
    {
        //网络包command
        public const int CMD_NULL = 0;                               //未登录
        /// <summary>
        /// CmdDispatcher acts on none of these codes except 8; any other value under "0" is ignored
        /// there.
        /// </summary>
        public const int CMD_LOGIN = 1;                              //登陆 
        public const int CMD_AUTO_ENTER_ROOM = 2;                    //自动分配场景
        public const int CMD_CHANGE_ROOM = 3;                        //转换聊天室
        public const int CMD_BO_GLOBAL = 4;                          //带节点广播
        public const int CMD_BO_NODE = 5;                            //广播
        public const int CMD_GET_USERINFO = 6;                       //请求用户信息
        public const int CMD_GET_USERSINFO = 7;                      //请求场景内玩家
        /// <summary>
        /// 8 is the command CmdDispatcher passes to APIDispatcher, and the one it assumes when "0"
        /// is missing.
        /// </summary>
        public const int CMD_SEND = 8;                               //揭露信件
        public const int CMD_INFORM = 9;                             //揭露密件
        public const int CMD_USER_ENRER = 10;                        //用户进入
        public const int CMD_USER_LEAVE = 11;                        //用户离开
        public const int CMD_GET_GAME = 12;                          //获取游戏列表
        public const int CMD_GET_SERVER = 13;                        //获取游戏服务器
        public const int CMD_GET_NODE = 14;                          //获取节点信息
        public const int CMD_SET_NODE = 15;                          //设置节点属性
        public const int CMD_SET_PSEUDO_NODE = 16;                   //设置交互节点
        public const int CMD_SEND_MULTI = 17;                        //广播
        public const int CMD_CHANGE_LINE = 18;                       //切换地图线路
        public const int CMD_RESPONSE_USERINFO = 19;                 //回传用户信息
        public const int CMD_RESPONSE_USERESINFO = 20;               //回传场景 用户信息
        public const int CMD_GET_CUSTOM_DATA = 21;                   //获取自定义数据
        public const int CMD_SET_CUSTOM_DATA = 22;                   //设置自定义数据
        public const int CMD_SET_CUSTOM_DATAS = 23;                  //设置多个自定义数据
        public const int CMD_GET_CUSTOM_DATAS = 24;                  //获取多个自定义数据
        public const int CMD_GET_NODE_USERS = 124;                   //获取节点用户
        public const int CMD_NOTICE_CHANGEROOM_SUC = 25;             //通知场景转化成功
        public const int CMD_ENTER_NODE = 26;                        //加入节点 
        public const int CMD_COMMONAPI = 53;                         // 通用接口
        //网络错误command
        public const int CMD_NET_CONNECT = 1001;                     //网络连接成功
        public const int CMD_NET_DISCONNECT = 1002;                  //网络连接中断
        public const int CMD_NET_ERROR = 1003;                       //网络连接错误
    }
}
