namespace RenreVex.CodePlus.Threading
{
    /// <summary>
    /// 完成状态
    /// </summary>
    public enum CompletionStatus
    {
        /// <summary>
        /// 正常完成
        /// </summary>
        Normal,
        /// <summary>
        /// 出现异常
        /// </summary>
        Error
    }
}
