/*
 * Keeps a generic object pool as two lists, one of handed-out items and one of idle ones. Pop
 * reuses the oldest idle item or creates one through the addCell delegate, and records it as used.
 * Push moves a single item back, while ToPool returns every used item at once. Each runs an action
 * over either list, and GetData peeks at an item without changing either list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Galvavik.PoolManage
{
    public class PoolManage<T>
    {
        public delegate T AddCell();

        List<T> listUsed;
        List<T> listUnUsed;

        public AddCell addCell;

        public PoolManage(AddCell _addCell)
        {
            listUsed = new List<T>();
            listUnUsed = new List<T>();
            addCell = _addCell;
        }

        public T Pop()
        {
            T cell;
            if (listUnUsed.Count > 0)
            {
                // Takes from the front, so idle items are reused in the order they were returned.
                cell = listUnUsed[0];
                listUnUsed.RemoveAt(0);
            }
            else
            {
                cell = addCell();
            }

            listUsed.Add(cell);

            return cell;
        }

        public void ToPool()
        {
            listUnUsed.AddRange(listUsed);
            listUsed.Clear();
        }

        public void Each(bool isUse, Action<T> action)
        {
            List<T> list;
            if (isUse)
            {
                list = listUsed;
            }
            else
            {
                list = listUnUsed;
            }


            for (int i = 0, n = list.Count; i < n; i++)
            {
                action(list[i]);
            }
        }

        public void Push(T item)
        {
            var isInUnUse = listUnUsed.IndexOf(item) != -1;
            var isInUse = listUsed.IndexOf(item) != -1;
            // An item found in both lists is only logged as an error and left in place, and one
            // already idle is not added twice; an item never popped is still accepted into the
            // idle list.
            if (isInUnUse && isInUse)
            {
                Debug.LogError("item is in pool");
            }
            else if (isInUnUse)
            {
                Debug.Log("item is in listUnUsed");
            }
            else
            {
                if (isInUse)
                {
                    listUsed.Remove(item);
                }
                listUnUsed.Add(item);
            }
        }

        public T GetData()
        {
            if (listUnUsed.Count > 0)
            {
                return listUnUsed[0];
            }
            else if (listUsed.Count > 0)
            {
                return listUsed[0];
            }
            return default(T);
        }
    }
}
