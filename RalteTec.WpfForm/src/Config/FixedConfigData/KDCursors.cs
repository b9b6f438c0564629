/*
 * Supplies the two grab-tool cursors from .cur files in the Images folder beside the executable,
 * located through the WinForms Application.StartupPath.
 */
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using Cursor = System.Windows.Input.Cursor;

namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    /// Each property access opens the file and creates a new Cursor, so a missing file shows up
    /// only when the property is read.
    /// </summary>
    public static class KDCursors
    {
        /// <summary>
        /// 抓手工具 本应用自定义的手掌 光标 
        /// </summary>
        public static Cursor GrabCursor => new Cursor(Path.Combine(Application.StartupPath, $@"Images\cursor_grab.cur"));

        /// <summary>
        /// 抓手工具 系统的手掌 光标
        /// </summary>
        public static Cursor HandCursor => new Cursor(Path.Combine(Application.StartupPath, $@"Images\cursor_hand.cur"));
    }
}
