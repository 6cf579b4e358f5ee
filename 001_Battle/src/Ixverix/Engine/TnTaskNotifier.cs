/*
 * Static relay for task lifecycle events: code running a TnAbstractTask calls a Notify method, and
 * every subscriber to the matching event receives that task. Each Notify method does nothing when
 * its event has no subscribers. Because the events are static, handlers stay attached until they
 * remove themselves.
 */
using System;

namespace Ixverix.Engine
{
    /// <summary>
    /// 任务通知: tells its listeners when a task begins, is processed and finishes.
    /// </summary>
    public static class TnTaskNotifier
    {
        public static event Action<TnAbstractTask> onTaskBegin;
        public static event Action<TnAbstractTask> onTaskProcess;
        public static event Action<TnAbstractTask> onTaskFinish;

        public static void NotifyTaskBegin(TnAbstractTask task)
        {
            if (onTaskBegin != null)
            {
                onTaskBegin(task);
            }
        }

        public static void NotifyTaskProcess(TnAbstractTask task)
        {
            if (onTaskProcess != null)
            {
                onTaskProcess(task);
            }
        }

        public static void NotifyTaskFinish(TnAbstractTask task)
        {
            if (onTaskFinish != null)
            {
                onTaskFinish(task);
            }
        }
    }
}
