/*
 * Joins ClientSocket to the game's message handling. Socket events arrive on whatever thread
 * raised them. Raw bytes go through JsonCoder into the inbound queue, and connect, disconnect and
 * error events become synthetic JSON messages in the same queue, all under lock(iMsgs). update
 * sends at most one queued outbound packet, then drains the inbound queue into EvDispatchMsg, so
 * handlers run on the thread that calls update.
 */
using System;
using UnityEngine;
using LitJson;
using Server.Protocal;

namespace Server.Net
{
    public class NetChannel
    {
        private ClientSocket connectObject;
        private MsgQueue<JsonData> iMsgs;
        private MsgQueue<byte[]> oMsgs;

        private JsonCoder coder;

        public NetChannel()
        {
            coder = new JsonCoder();
            connectObject = new ClientSocket();
            connectObject.EvRecvData += new ClientSocket.RecvData(this.RecvData);
            connectObject.EvConnectState += new ClientSocket.ConnectState(this.Connect);
            connectObject.EvDisconnectState += new ClientSocket.DisconnectState(this.Disconnect);
            connectObject.EvErrorState += new ClientSocket.ErrorState(this.Error);
            iMsgs = new MsgQueue<JsonData>();
            oMsgs = new MsgQueue<byte[]>();
        }

        public event Action<JsonData> EvDispatchMsg;
       
        public MsgQueue<JsonData> inMessages { get { return iMsgs; } }
        public Delegate[] GetEventList()
        {
            return EvDispatchMsg.GetInvocationList();
        }
        public MsgQueue<byte[]> outMessages { get { return oMsgs; } }

        public ClientSocket connect { get { return connectObject; } }

        public void update()
        {
            if (oMsgs.size > 0)
            { 
                // Only one outbound packet is sent per update call, so a backlog drains one packet
                // per call.
                byte[] data = oMsgs.Dequeue();
                connectObject.SocketSend(data, data.Length);
            }
            while (true)
            {
                JsonData msg;
                lock (iMsgs)
                {
                    if (iMsgs.size <= 0) break;
                    msg = iMsgs.Dequeue();
                }
                // Dispatched outside the lock so handlers can run while socket callbacks keep
                // enqueuing.
                EvDispatchMsg(msg);
            }

        }

        public void RecvData(byte[] datas,int datasize)
        {
            lock (iMsgs)
            {
                // Decoding happens under the lock because the decoder enqueues each complete frame
                // straight into iMsgs.
                coder.ByteDecoder(datas, datasize, iMsgs);
            }
        }

        public void reset()
        {
            coder = new JsonCoder();
        }

        public void Error(bool state)
        {
            // A fresh decoder drops any half-read frame left from the failed socket.
            coder = new JsonCoder();
            JsonData dataA = new JsonData();
            JsonData dataB = new JsonData();
            dataB["state"] = state;
            // Shaped like a server message: "0" holds the command and "1" holds the {"state":…}
            // object as a JSON string, which CmdDispatcher parses back.
            dataA["0"] = MsgCmd.CMD_NET_ERROR;
            dataA["1"] = dataB.ToJson();
            dataA["2"] = 0;
            dataA["id"] = 0;
            lock (iMsgs) { iMsgs.Enqueue(dataA); }
        }
        public void Connect(bool state)
        {
            JsonData dataA = new JsonData();
            JsonData dataB = new JsonData();
            dataB["state"] = state;
            dataA["0"] = MsgCmd.CMD_NET_CONNECT;
            dataA["1"] = dataB.ToJson();
            dataA["2"] = 0;
            dataA["id"] = 0;
            lock (iMsgs) { iMsgs.Enqueue(dataA); }
        }

        public void Disconnect(bool state)
        {
            JsonData dataA = new JsonData();
            JsonData dataB = new JsonData();
            dataB["state"] = state;
            dataA["0"] = MsgCmd.CMD_NET_DISCONNECT;
            dataA["1"] = dataB.ToJson();
            dataA["2"] = 0;
            dataA["id"] = 0;
            lock (iMsgs) { iMsgs.Enqueue(dataA); }
        }
    }
}
