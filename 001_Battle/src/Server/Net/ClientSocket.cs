/*
 * Wraps one asynchronous TCP socket to the server and reports its life cycle through four events:
 * connect success, connect error, disconnect and received data. SocketConnect or SocketReConnect
 * starts BeginConnect. CallbackConnect then raises EvConnectState and starts the receive loop, in
 * which SocketRecv and CallbackRecv keep re-arming BeginReceive into the one recvBuf until the
 * peer closes. These callbacks may run on socket worker threads, so subscribers can get events off
 * the main thread. Every method shares socket, isConnected and isConnecting, and a new connect
 * first closes the old socket and raises a disconnect with state true.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Server.API;
namespace Server.Net
{
    /// <summary>
    /// 与服务器之间的客户端
    /// </summary>
    public class ClientSocket
    {
        /// <summary>
        /// Handlers get the shared recvBuf, in which only the first dataSize bytes are valid. The
        /// next receive starts right after the event returns and reuses the buffer.
        /// </summary>
        public delegate void RecvData(byte[] data,int dataSize);
        public delegate void DisconnectState(bool state);
        public delegate void ConnectState(bool state);        
        public delegate void ErrorState(bool state);
        
        /// <summary>
        /// 连接事件
        /// </summary>
        public event ConnectState EvConnectState;
        /// <summary>
        /// 断开连接事件
        /// </summary>
        public event DisconnectState EvDisconnectState;
        /// <summary>
        /// 错误连接事件
        /// </summary>
        public event ErrorState EvErrorState;
        /// <summary>
        /// 接受频道数据事件
        /// </summary>
        public event RecvData EvRecvData;                

        /// <summary>
        /// 客户端Socket
        /// </summary>
        private Socket socket;
        /// <summary>
        /// Replaced on every connect, so a receive still pending on an old socket writes into the
        /// old array.
        /// </summary>
        private byte[] recvBuf = new byte[BUF_SIZE];        //缓冲区
        const int BUF_SIZE = 1024;      //缓冲区大小
        private int recvSize = 0;       //现在获得的数据的长度

        private bool isConnected = false;           //是否处于连接状态
        /// <summary>
        /// While this is true, both connect methods return at once. It is cleared by
        /// CallbackConnect, the two-second timeout, a connect exception and SocketRecv.
        /// </summary>
        private bool isConnecting = false;          //是否正在连接
        public string curIP { get { return _host; } }
        public int curPort { get { return _port; } }
        public bool connecting { get { return isConnecting; } }
        /// <summary>
        /// Reads the socket itself rather than isConnected, which is the flag SocketSend checks.
        /// </summary>
        public bool connected { get { if (socket == null) { return false; } return socket.Connected; } }
        private string _host = string.Empty;
        private int _port = 0;

        /// <summary>
        /// 连接返回
        /// </summary>
        /// <param name="ar"></param>
        void CallbackConnect(IAsyncResult ar)
        {
            isConnecting = false;
            if (socket.Connected)
            {
                //连接状态
                isConnected = true;
                // The connect event is raised before the first receive starts.
                EvConnectState(true);
                //开始接受来自服务器的数据
                SocketRecv();
            }
            else
            {
                socket.Close();
                socket = null;
                isConnected = false;
                // A failed connect is reported as an error event, not as a disconnect.
                EvErrorState(false);
            }
            // After a failed connect socket is already null here; Unity only logged the exception
            // of a socket callback, while .NET would end the process.
            try { socket.EndConnect(ar); }
            catch (Exception e) { Debug.LogException(e); }
        }        
       
        /// <summary>
        /// 断开返回
        /// </summary>
        /// <param name="ar"></param>
        void CallbackDisconnect(IAsyncResult ar)
        {
            isConnected = false;
            // EndDisconnect runs before Close, and the disconnect event comes last with state
            // true.
            socket.EndDisconnect(ar);
            socket.Close();
            socket = null;
            EvDisconnectState(true);
        }

        /// <summary>
        /// 数据发送返回
        /// </summary>
        /// <param name="ar"></param>
        void CallbackSend(IAsyncResult ar)
        {
            socket.EndSend(ar);
        }

        /// <summary>
        /// 异步接受数据后的返回
        /// </summary>
        /// <param name="ar"></param>
        void CallbackRecv(IAsyncResult ar)
        {
            //接受到的数据长度
            int num;
            // A receive still pending when Close runs ends in an exception; Unity only logged
            // exceptions of socket callbacks, while .NET would end the process.
            try { num = socket.EndReceive(ar); }
            catch (Exception e) { Debug.LogException(e); return; }
            if (num > 0)
            {
                //通知外部
                try {
                    // Exceptions from subscribers are swallowed so that one bad message cannot
                    // stop the receive loop.
                    EvRecvData(recvBuf, num);
                }
                catch (Exception) { }
                //继续接受来自服务器的数据
                SocketRecv();
            }
            else
            {

                // Zero bytes means the server closed the connection. Poll with -1 waits with no
                // limit until the socket reads as ready, which a closed peer does at once, and the
                // disconnect is then reported with state false.
                if (socket.Poll(-1, SelectMode.SelectRead))
                {
                    socket.Close();
                    socket = null;
                    isConnected = false;
                    EvDisconnectState(false);
                    return;
                }           
            }
        }

        /// <summary>
        /// 重连服务器
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        public void SocketReConnect(string host, int port)
        {
            if (isConnecting)
            {
                return;
            }
            isConnecting = true;
            if (socket != null)
            {
                socket.Close();
                socket = null;
                isConnected = false;
                // The old link is reported closed, with state true, before the new one starts.
                EvDisconnectState(true);
            }
            socket = null;
            isConnected = false;
            IPAddress[] ipaddresses = null;
            try
            {
                ipaddresses = Dns.GetHostAddresses(host);
                // The address family follows the first DNS result, and only the IPv4 socket gets a
                // TTL of 255.
                if (ipaddresses[0].AddressFamily == AddressFamily.InterNetworkV6)
                {
                    socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                }
                else
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    socket.Ttl = 255;
                }
                recvBuf = new byte[BUF_SIZE];

                // BeginConnect is given the host name, not the resolved addresses, so the name is
                // resolved again there.
                IAsyncResult iar = socket.BeginConnect(host, port, new AsyncCallback(CallbackConnect), null);
                //设置超时，超时检查
                iar.AsyncWaitHandle.WaitOne(2000, true);
                // If the connect has not finished within 2000 ms, the socket is closed and
                // isConnecting is cleared. Host and port are still recorded below.
                if (!iar.IsCompleted)
                {
                    isConnecting = false;
                    socket.Close();
                }
                _host = host;
                _port = port;
            }
            catch (Exception) {
                isConnecting = false;
                // DNS or socket setup failures are not raised as socket events; NetDispatcher is
                // notified instead.
                NetDispatcher.SendEnd();
                NetDispatcher.SendNoConnection();
            }
        }

        /// <summary>
        /// 连接到指定服务器
        /// </summary>
        /// <param name="host">服务器ip</param>
        /// <param name="port">频道端口</param>
        public void SocketConnect(string host,int port)
        {
            if (isConnecting)
            {
                return;
            }
            isConnecting = true;
            if (socket != null)
            {                
                // When already connected to the same host and port, the existing socket is kept.
                if(isConnected && _host == host && _port == port)
                {
                    return;
                }
                socket.Close();
                socket = null;
                isConnected = false;
                EvDisconnectState(true);
            }
            // Unlike SocketReConnect, this always uses IPv4, skips DNS and does not wait for the
            // connect.
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Ttl = 255;
            recvBuf = new byte[BUF_SIZE];
            socket.BeginConnect(host, port, new AsyncCallback(CallbackConnect), null);
            _host = host;
            _port = port;
        }

        /// <summary>
        /// 手动断开服务器
        /// </summary>
        public bool SocketDisconnect()
        {
            if (socket == null)
                return true;
            // The outcome is not known here: true is returned at once and CallbackDisconnect
            // finishes the close.
            socket.BeginDisconnect(true, new AsyncCallback(CallbackDisconnect), null);
            return true;
        }
                                
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <param name="datasize">数据的长度</param>
        /// <returns>成功与否（执行之前先判断）</returns>
        public bool SocketSend(byte[] data, int datasize)
        {
            // isConnected is set only in CallbackConnect, so a send made while a connect is
            // pending returns false.
            if (!isConnected)
                return false;
            if (socket == null)
                return false;
            try
            {                
                // Only a synchronous SocketException is caught, and the socket is then dropped
                // without raising any event.
                socket.BeginSend(data, 0, datasize, SocketFlags.None, new AsyncCallback(CallbackSend), null);
            }
            catch (SocketException)
            {
                socket.Close();
                socket = null;
                isConnected = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <returns>成功与否（执行之前先判断）</returns>
        public bool SocketSend(byte[] data)
        {
            if (!isConnected)
                return false;
            if (socket == null)
                return false;
            try
            {
                // Same as the overload above, with the whole array's length as the size.
                socket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(CallbackSend), null);
            }
            catch (SocketException)
            {
                socket.Close();
                socket = null;
                isConnected = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 接受消息
        /// </summary>
        void SocketRecv()
        {
            // Reaching the receive loop ends the connecting phase.
            isConnecting = false;
            try
            {
                socket.BeginReceive(recvBuf, 0, BUF_SIZE, SocketFlags.None, new AsyncCallback(CallbackRecv), socket);
            }
            catch (Exception err)
            {
                Debug.LogError("####################SocketRecv ERR:" + err.StackTrace);
            }
        }
    }
}
