/*
 * Holds the main window's shared declarations: dependency properties for a work company name, a
 * file download progress value and an attached right-side minimum width that defaults to 520.0,
 * plus static locking and message-queue state. It also declares two private holders, each pairing
 * a template or group model with its JSON content strings. Both registered (non-attached)
 * properties bind two-way by default and push to their binding source on every change rather than
 * on focus loss.
 */
#region

using CefSharp;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Folder;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.OLE;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.WPFCanvasCore;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Threading;

#endregion

namespace RalteTec.WpfForm
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        /// <summary>
        ///  注册属性
        /// </summary>
        public static readonly DependencyProperty WorkCompanyNameProperty = DependencyProperty.Register(
            "WorkCompanyName", typeof(string), typeof(MainWindow),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                null, null, true, System.Windows.Data.UpdateSourceTrigger.PropertyChanged));

        /// <summary>
        /// Starts at 100 rather than 0, and the true argument prohibits animating this property, as
        /// for WorkCompanyName.
        /// </summary>
        public static readonly DependencyProperty FileDownProgressProperty = DependencyProperty.Register(
            "FileDownProgress", typeof(int), typeof(MainWindow),
            new FrameworkPropertyMetadata(100, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                null, null, true, System.Windows.Data.UpdateSourceTrigger.PropertyChanged));

        /// <summary>
        /// Static, so one lock object is shared by every MainWindow instance.
        /// </summary>
        private static readonly object lockObj = new object();
        /// <summary>
        /// ConcurrentQueue lets several threads enqueue and dequeue without taking lockObj; being
        /// static, all windows share one queue.
        /// </summary>
        private static readonly ConcurrentQueue<Logic.QueueMessage.MessageQueueItem> MessageQueue = new ConcurrentQueue<Logic.QueueMessage.MessageQueueItem>();
        private static int result;

        // 必须要定义依赖属性
        public static readonly DependencyProperty RightMinWidthProperty =
            DependencyProperty.RegisterAttached("RightMinWidth", typeof(double), typeof(MainWindow), new UIPropertyMetadata(520.0));

        /// <summary>
        /// Groups a template model with its palette JSON, file content JSON and formatted value.
        /// </summary>
        private class TemplateContentModel
        {
            public KDTemplateModel templateModel;
            public string paletteContentJsonString;
            public string fileContentJson;
            public string formateValue;
        }

        /// <summary>
        /// Same shape as TemplateContentModel but for a group model, with an extra haveR flag.
        /// </summary>
        private class SupContentModel
        {
            public KDSUPGroupModel supModel;
            public string paletteContentJsonString;
            public string fileContentJson;
            public string formateValue;
            public bool haveR;
        }
    }
}
