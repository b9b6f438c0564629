using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.EventHandlers
{
    /// <summary>
    /// 备份进程改变处理
    /// </summary>
    /// <param name="sender">发送源</param>
    /// <param name="e">事件参数</param>
    public delegate void BackupProgressChangeEventHandler(object sender, BackupProgressChangeEventArgs e);


}
