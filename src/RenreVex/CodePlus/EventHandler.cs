namespace RenreVex.CodePlus
{
    /// <summary>
    /// 事件处理委托
    /// </summary>
    /// <typeparam name="TSender">事件触发者类型</typeparam>
    /// <typeparam name="TEventArgs">事件参数类型</typeparam>
    /// <param name="sender">事件触发者</param>
    /// <param name="e">事件参数</param>
    public delegate void EventHandler<TSender, TEventArgs>(TSender sender, TEventArgs e);
}
