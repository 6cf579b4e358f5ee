namespace Ixverix.Engine
{
    /// <summary>
    /// 抽象任务类
    /// </summary>
    public abstract class TnAbstractTask
    {
        /// <summary>
        /// 是否已经开始
        /// </summary>
        private bool m_isStarted = false;

        /// <summary>
        /// 任务是否已结束
        /// </summary>
        private bool m_isFinished = false;
       
        /// <summary>
        /// 初始化任务
        /// </summary>
        protected abstract void DoInit();
      
        /// <summary>
        /// 初始化任务
        /// </summary>
        public virtual void Init()
        {
            this.m_isFinished = false;
            DoInit();

            // DoInit may call SetFinished or Cancel. In that case the task never counts as started
            // and no begin notice is sent.
            if (this.m_isFinished)
            {
                return;
            }

            this.m_isStarted = true;

            TnTaskNotifier.NotifyTaskBegin(this);
        }

        /// <summary>
        /// 处理任务
        /// </summary>
        public void Process()
        {
            // 未开始任务不能处理任务,任务必须先开始才能处理
            if (!this.IsStarted())
            {
                return;
            }

            // 如果任务已结束，不再处理任务
            if (this.IsFinished())
            {
                return;
            }

            // Runs only between Init and finish. Overrides that have sub-tasks must call
            // SetFinished themselves.
            DoProcess();
        }

        /// <summary>
        /// 处理任务
        /// </summary>
        protected virtual void DoProcess()
        {
            // 通知任务处理
            TnTaskNotifier.NotifyTaskProcess(this);
            // 没有子任务直接设置任务完成
            SetFinished();
        }

        /// <summary>
        /// 判断任务是否已结束
        /// </summary>
        /// <returns>True: 已经结束；False: 未结束</returns>
        public bool IsFinished()
        {
            return this.m_isFinished;
        }
        /// <summary>
        /// 判断任务是否已开始
        /// </summary>
        /// <returns>True: 已经开始；False: 未开始</returns>
        public bool IsStarted()
        {
            return this.m_isStarted;
        }

        /// <summary>
        /// 设置任务已完成
        /// </summary>
        public void SetFinished()
        {
            this.m_isFinished = true;
            // Calling this again sends another finish notice, since the flag is not checked first.
            TnTaskNotifier.NotifyTaskFinish(this);
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public void Cancel()
        {
            // Unlike SetFinished, this sends no finish notice, and it blocks any further Process
            // calls.
            this.m_isFinished = true;
        }
    }
}
