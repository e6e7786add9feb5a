using System.Runtime.CompilerServices;

namespace RenreVex.CodePlus.Threading
{
    /// <summary>
    /// <see cref="BaseReusableThread"/> 对象状态
    /// </summary>
    public enum ReusableState
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Free,
        /// <summary>
        /// 处于占用态
        /// </summary>
        Busy,
        /// <summary>
        /// 已被释放
        /// </summary>
        Disposed
    }
}
