using RalteTec.Model.FileMonitor;
using System;
using System.Collections.Generic;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 文件标签操作参数: the item's tag list and the tag button pressed; a handler leaves the new list in MarkList.
    /// </summary>
    public class FileMarksOperateEventArgs : EventArgs
    {
        public FileMarksOperateEventArgs(List<AllMarksModel> markList, string tag)
        {
            this.MarkList = markList;
            this.Tag = tag;
        }

        public List<AllMarksModel> MarkList { get; set; }

        public string Tag { get; set; }
    }
}
