using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.EventHandlers
{
    /// <summary>
    /// 备份状态改变处理
    /// </summary>
    /// <param name="sender">发送源</param>
    /// <param name="e">事件参数</param>
    public delegate void BackupStateChangeEventHandler(object sender, BackupStateChangeEventArgs e);
}
