using System;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// change message filter action
    /// http://msdn.microsoft.com/en-us/library/ms632609.aspx
    /// </summary>
    public enum ChangeFilterAction
    {
        /// <summary>
        /// The message associated with the specified message value is
        /// removed from the message filter if it was explicitly allowed
        /// or blocked through a prior call to this function. Messages
        /// associated with the specified message value and which match
        /// the filter scope will be processed normally. This allows the
        /// filter to be restored to its default state.
        /// </summary>
        MSGFLT_RESET = 0,
        /// <summary>
        /// The message will always be allowed to be posted to the
        /// message queue, irrespective of the source of the
        /// message. This again is a more forceful way of preventing your
        /// application from being blocked and should only be used
        /// carefully. If the same message value was previously blocked
        /// on the same filter scope by a call to
        /// ChangeWindowMessageFilterEx, the previous setting will be
        /// overwritten.
        /// </summary>
        MSGFLT_ALLOW = 1,
        /// <summary>
        /// The message delivery mechanism will block the specified
        /// message and prevent it from being queued for processing, if
        /// it is posted by a lower privilege application. The message
        /// will always be blocked irrespective of whether the message is
        /// being posted using the PostMessage API or being sent by a
        /// window on a different thread via the SendMessage API. This is
        /// a forcible way to prevent your application from being blocked
        /// and should only be used sparingly. If the same message value
        /// was previously allowed on the same filter scope by a call to
        /// ChangeWindowMessageFilterEx, the previous setting will be
        /// overwritten.
        /// </summary>
        MSGFLT_DISALLOW = 2
    }

    //RalteTecChem图化工操作工具类型枚举
    public enum ChemToolType
    {
        /// <summary>
        /// These numeric values may be stored or passed across the native boundary; renumbering
        /// changes their meaning.
        /// </summary>
        None = 0,
        /// <summary>
        /// Usable as the default tool.
        /// </summary>
        AtomTool = 1,//元素工具，包括化学元素，原子，基团，模板。基本可以采用这个工具作为默认值
        BondTool = 2,//化学键工具，如果使用化学键绘制能采用这个工具
        ArrowTool = 3,
        GNodePropertyTool = 4,
        FlowTool = 5,
        AlignTool = 6,
        GCSGroupTool = 7,
        ClearTool = 8,
        DragTool = 9,
        SelectorTool = 10,
        LassoSelectTool = 11,
        EraserTool = 12,
        SupTool = 13,
        RTool = 14,
        TextTool = 15,
        ImageTool = 16,
        OrbitalTool = 17,
    }
    /// <summary>
    /// 更新文件
    /// </summary>
    /// <param name="fileOperateType">更新类型，如果有嵌套的话还需要修改枚举类，可能需要确认一下是否兼容其他客户端</param>
    /// <param name="fileIdentifier">需要更新的S3FileIdentifier,看是更新id还是作品的主文件的，文件的OutS3Identifier</param>
    /// <param name="fileName">更改的文件名称</param>
    public delegate void CloudFileOperateHandler(Enums.FileOperateType fileOperateType, string fileIdentifier, string fileName);

    /// <summary>
    /// 进行数据检查类
    /// 检索结果等差不多都用这个进行区分
    /// </summary>
    public delegate bool DataCheckHandler(object message, object FilePath);

    /// <summary>
    /// 获取过来的筛选之后的Mark列表
    /// </summary>
    public delegate System.Collections.Generic.List<RalteTec.Model.FileMarkItemModel> FetchFilterMarksListHandler(string markContentText);

    /// <summary>
    /// 修改云文件执行
    /// </summary>
    /// <param name="e">返回参数</param>
    public delegate void FileBackupStatusHandler(RalteTec.WpfForm.PublicClass.FileBackupEventArgs e);

    /// <summary>
    /// 下载云文件加载
    /// </summary>
    /// <param name="e">参数</param>
    public delegate void FileDownloadStatusHandler(RalteTec.WpfForm.EventArg.FileDownloadEventArgs e);

    /// <summary>
    /// 标签操作回调函数
    /// </summary>
    /// <param name="e"></param>
    public delegate void FileMarksOperateHandler(RalteTec.WpfForm.PublicClass.FileMarksOperateEventArgs e);

    /// <summary>
    /// Receives one tag by its id and its content text.
    /// </summary>
    public delegate void FileOneMarkOperateHandler(string markId, string markContent);

    /// <summary>
    /// 操作渠道
    /// </summary>
    /// <param name="e"></param>
    public delegate void LocalFileOperateHandler(RalteTec.WpfForm.PublicClass.LocalFileOperateEventArgs e);

    /// <summary>
    /// 操作返回消息代理 
    /// </summary>
    public delegate void OperateMessageSenderHandler(object message);

    /// <summary>
    /// 检索的作品根据知识库
    /// </summary>
    public delegate object SearchContentEventHandler(object message);

    /// <summary>
    /// 启动数据加载
    /// </summary>
    public struct StartDataStruct
    {
        /// <summary>
        /// Custom data to include with the message. 
        /// </summary>
        public IntPtr dwData;
        /// <summary>
        /// The data size in bytes.
        /// </summary>
        public int cbData;
        /// <summary>
        /// The data (to pass string use: [MarshalAs(UnmanagedType.LPStr)] string dataString)
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string lpData;
    }

    /// <summary>
    /// 启动数据类型
    /// </summary>
    public enum StartDataType
    {
        /// <summary>
        /// 启动窗口
        /// </summary>
        OpenWindow = 1,
        /// <summary>
        ///  根据文件进行窗口打开
        /// </summary>
        OpenFile = 2
    }

    /// <summary>
    /// 工作区切换
    /// </summary>
    /// <param name="workFolderId"></param>
    public delegate void WorkFolderSettingHandler(string workFolderId);
}
