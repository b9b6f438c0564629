using System.Windows;

namespace RalteTec.WpfForm.DialogWindows
{
    /// <summary>
    /// 错误信息代理
    /// </summary>
    public delegate void FileBackupSuccessHandler();

    /// <summary>
    /// Identifies which of the three dialog buttons was clicked.
    /// </summary>
    public enum ThreeButtonWindowClickButton
    {
        Button1, Button2, CancelButton,

        // The save prompt names its first button so
        SureButton = Button1
    }
}
