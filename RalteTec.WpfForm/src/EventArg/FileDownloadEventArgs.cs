using System;

namespace RalteTec.WpfForm.EventArg
{
    /// <summary>
    /// 下载云文件加载参数: the argument of FileDownloadStatusHandler (PublicEnum.cs); no member is read.
    /// </summary>
    public class FileDownloadEventArgs : EventArgs
    {
    }
}
