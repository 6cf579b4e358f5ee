/*
 * A FIFO queue with a soft size cap, 1024 unless given, that drops the oldest message rather than
 * refusing a new one.
 */
using System.Collections;
using System.Collections.Generic;
namespace Server.Net
{
    public class MsgQueue<T>
    {
        Queue<T> m_msgs = new Queue<T>();
        uint m_size;
        public MsgQueue()
        {
            m_size = 1024;
        }
        public MsgQueue(uint max_size)
        {
            m_size = max_size;
        }
        public bool Enqueue(T msg)
        {
            // Example with m_size 2: a third item is still accepted, and adding a fourth first
            // drops the oldest, so at most m_size + 1 items are held.
            if (m_msgs.Count > m_size)
            {
                m_msgs.Dequeue();
            }
            m_msgs.Enqueue(msg);
            return true;
        }
        public T Dequeue()
        {
            // Throws on an empty queue, so callers check size first, as NetChannel.update does.
            return m_msgs.Dequeue();
        }
        public int size
        {
            get
            {
                return m_msgs.Count;
            }
        }
    }
}
