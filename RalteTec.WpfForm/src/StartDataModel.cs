using System.Collections.Generic;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// 启动数据：程序启动时要做的事（打开窗口或打开文件）。第二个实例把它以 JSON 经 WM_COPYDATA
    /// 交给已在运行的主窗口。
    /// </summary>
    public class StartDataModel
    {
        /// <summary>
        /// A StartDataType value as a number: 1 opens the window, 2 opens the files.
        /// </summary>
        public int DataType { get; set; }

        public List<string> Files { get; set; } = new List<string>();
    }
}
