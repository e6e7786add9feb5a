namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 任务队列接口
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public interface ITaskQueue<TData>
    {
        /// <summary>
        /// 加入一个任务
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        void Join(TData data);
    }
}
