using System;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 本地文件操作参数: an operation on a local file item; a handler may put a new name in FileName.
    /// </summary>
    public class LocalFileOperateEventArgs : EventArgs
    {
        public LocalFileOperateEventArgs(FileOperateType operateType, string sourceFilePath, string fileName)
        {
            this.OperateType = operateType;
            this.SourceFilePath = sourceFilePath;
            this.FileName = fileName;
        }

        public FileOperateType OperateType { get; set; }

        public string SourceFilePath { get; set; }

        public string FileName { get; set; }
    }
}
