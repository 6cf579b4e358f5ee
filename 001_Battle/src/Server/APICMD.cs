/*
 * Holds the state behind SocketServer's call routing. APICMD is a reusable slot for the one
 * pending API call, holding its name, args, result callback and SIG. put fills the slot and clears
 * isClean, clear empties it, and SocketServer re-sends whatever the slot holds after a reconnect.
 * EventHandlerObject keeps every callback registered under one name in a multicast event and calls
 * them all, in order, on Invoke.
 */
using System;
using UnityEngine;
using LitJson;
using Server.Net;
using Server.Protocal;

namespace Server
{
    /// <summary>
    /// 封装函数调用
    /// </summary>
    class APICMD
    {
        public string api;
        public Action<JsonData> callback;
        public JsonData args;
        public bool isClean = true;
        public string sig;
        public APICMD() { }

        public void put(string _api, JsonData _args, Action<JsonData> _callback, string _sig)
        {
            api = _api;
            callback = _callback;
            args = _args;
            isClean = false;
            sig = _sig;
        }

        /// <summary>
        /// sig is not reset here; isClean and api are what mark the slot as empty.
        /// </summary>
        public void clear()
        {
           api = null;
           callback = null;
           args = null;
           isClean = true;
        }
    }

    class EventHandlerObject 
    {
        public event Action<JsonData> EvActionHandler;
        public EventHandlerObject(Action<JsonData> callback)
        {
            EvActionHandler += callback;
        }

        public void Add(Action<JsonData> callback)
        {
            EvActionHandler += callback;
        }

        public void Remove(Action<JsonData> callback)
        {
            EvActionHandler -= callback;
        }

        public void RemoveAll()
        {
            Delegate[] list = EvActionHandler.GetInvocationList();
            for(var i =0;i<list.Length;i++)
            {
                // Each delegate is removed through the event's remove accessor, found by
                // reflection, so the event is empty once the loop ends.
                typeof(EventHandlerObject).GetEvent("EvActionHandler").RemoveEventHandler(this, list[i]);
            }
        }

        public int Length
        {
            get
            {
                if (EvActionHandler == null)
                    return 0;
                // A callback that was added twice is counted twice.
                return EvActionHandler.GetInvocationList().Length;
            }
        }

        public void Invoke(JsonData jsondata)
        {
            if (EvActionHandler != null && jsondata != null)
            { 
                EvActionHandler(jsondata);
            }
        }
    }
}
