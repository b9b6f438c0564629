using System.Windows;
using System.Windows.Media;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Logic.QueueMessage;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 提示消息：Show经主窗口的消息队列依次显示，其余直接显示MessageWindow
    /// </summary>
    public static class MessageDisplay
    {
        public static void Show(Window window, string message)
        {
            // Queued rather than shown, so several messages appear one after another; the queue
            // later calls DisplayMessage.
            MainWindow.AddNewMessage(new MessageQueueItem
            {
                MessageObject = new MessageObject { ParentWindow = window, MessageBody = message }
            });
        }

        /// <summary>
        /// 立即显示（由消息队列线程调用）
        /// </summary>
        public static void DisplayMessage(Window window, string message)
        {
            // Returns at once; Owner keeps the message above window.
            new MessageWindow(message) { Owner = window }.Show();
        }

        /// <summary>
        /// Bypasses the queue and shows at once, non-modally, in the given font.
        /// </summary>
        public static void SpecShow(Window window, string message, FontFamily fontFamily)
        {
            new MessageWindow(message) { Owner = window, TextFontFamily = fontFamily }.Show();
        }

        /// <summary>
        /// 模态显示，窗口自动关闭后返回
        /// </summary>
        public static void ShowDialog(Window window, string message)
        {
            new MessageWindow(message) { Owner = window }.ShowDialog();
        }
    }
}
