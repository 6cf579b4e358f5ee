/*
 * Routes red-dot visibility updates by node name to every RedNodeController registered under that
 * name. The registry is a static dictionary, so all controllers share it and it outlives any
 * single port instance until RemoveEventAll clears it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RedMessage
{
    public  class RedEventObject
    {
        public RedNodeController redNode; 
    }
    public class RedNodeEventManager
    {
        static Dictionary<string, List<RedNodeController>> eventManage = new Dictionary<string, List<RedNodeController>>();

        /// <summary>
        /// Exceptions from one controller are swallowed so the remaining controllers still get the
        /// update; names with no listeners are ignored.
        /// </summary>
        public static void DispatchEvent(string name, object eventObject)
        {
            if (eventManage.ContainsKey(name))
            {
                var eventList = eventManage[name];
                foreach (var item in eventList)
                {
                    try
                    {
                        item.GetEventData(eventObject);
                    }
                    catch { }
                }
            }
        }
         /// <summary>
         /// Empty names are ignored, and a controller is added to a name's list at most once.
         /// </summary>
         public static void  AddEventListener(string name, RedNodeController redNode)
        {
            if (name == "")
            { 
                return;
            }
            if (eventManage.ContainsKey(name) == false)
            {
                eventManage.Add(name, new List<RedNodeController>());
            }
            var eventList = eventManage[name];
            if (eventList.Contains(redNode) == false)
            {
                eventList.Add(redNode);
            }
        }

        public static void RemoveEventList(string name, RedNodeController redNode)
        {
            if (name == "")
            {
                return;
            }
            if (eventManage.ContainsKey(name))
            {
                var eventList = eventManage[name];

                if (eventList.Contains(redNode))
                {
                    eventList.Remove(redNode);
                }
            }
        }

        /// <summary>
        /// "all" empties and drops every list; any other name empties only that list and keeps its
        /// key.
        /// </summary>
        public static void RemoveEventAll(string name = "all")
        {
            if (name == "all")
            {
                foreach (var key in eventManage.Keys)
                {
                    eventManage[key].Clear();
                }
                eventManage.Clear();
            }
            else
            {
                if (eventManage.ContainsKey(name))
                {
                    eventManage[name].Clear();
                }
            }
        }
    }
}
