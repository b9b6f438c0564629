namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// 退出动作代理 RalteTec 的 操作之一
    /// </summary>
    public delegate void ChemAttrCloseHandler();
    /// <summary>
    /// Raised without arguments when a window closes.
    /// </summary>
    public delegate void CloseHandler();
}
