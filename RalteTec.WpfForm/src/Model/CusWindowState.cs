/*
 * Mirrors WPF WindowState's first three values and adds FullScreen as 3.
 */
namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 状态枚举
    /// </summary>
    public enum CusWindowState
    {
        Normal,
        Minimized,
        Maximized,
        FullScreen
    }
}
