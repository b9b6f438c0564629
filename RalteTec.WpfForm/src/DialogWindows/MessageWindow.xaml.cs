/*
 * Shows a short message in a window centred on its owner and, unless LongTimeShowMode is set,
 * closes it by itself after a number of seconds. The constructor stores the text and the delay.
 * The Loaded handler creates a DispatcherTimer whose tick calls Dismiss, and Dismiss stops the
 * timer and closes the window. While it is open, the window hands activation back to its owner,
 * and on closing it reactivates the owner and the owner's owner.
 */
namespace RalteTec.WpfForm.DialogWindows
{
    using System;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    ///MessageWindow
    /// </summary>
    public partial class MessageWindow
    {
        /// <summary>
        /// Created in the Loaded handler, so it is null until the window has loaded; Dismiss copes
        /// with that.
        /// </summary>
        private DispatcherTimer dispatcherTimer;

        /// <summary>
        /// 长时间显示模式
        /// </summary>
        public bool LongTimeShowMode { get; set; } = false;

        /// <summary>
        /// 消息
        /// </summary>
        public string Message
        {
            get
            {
                return this.tbMessage.Text;
            }

            set
            {
                this.tbMessage.Text = value;
            }
        }

        /// <summary>
        /// TextFontFamilyProperty
        /// </summary>
        public static readonly DependencyProperty TextFontFamilyProperty =
            DependencyProperty.Register("TextFontFamily", typeof(System.Windows.Media.FontFamily), typeof(MessageWindow), new FrameworkPropertyMetadata(new System.Windows.Media.FontFamily("Microsoft YaHei")));

        /// <summary>
        /// Gets or sets TextFontFamily.
        /// </summary>
        public System.Windows.Media.FontFamily TextFontFamily
        {
            get { return (System.Windows.Media.FontFamily)GetValue(TextFontFamilyProperty); }
            set { SetValue(TextFontFamilyProperty, value); }
        }

        /// <summary>
        /// Delay before auto-close, in whole seconds; it stays 2 unless the constructor gets a
        /// positive interval.
        /// </summary>
        private readonly int timeInterval = 2;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message"></param>
        /// <param name="interval">距离关闭的时间间隔</param>
        public MessageWindow(string message = "", int interval = -1)
        {
            this.InitializeComponent();

            this.FontFamily = new System.Windows.Media.FontFamily("Microsoft YaHei");

            // Zero or a negative value, including the default -1, keeps the 2-second delay.
            if (interval > 0)
            {
                this.timeInterval = interval;
            }

            this.tbMessage.Text = message;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.Loaded += this.MessageWindow_Loaded;
        }

        /// <summary>
        /// LongTimeShowMode is read only here, so it must be set before the window is shown. When
        /// it is true, the timer is created but never started, and the window stays open until
        /// Dismiss is called.
        /// </summary>
        private void MessageWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.dispatcherTimer = new DispatcherTimer();

            if (!this.LongTimeShowMode)
            {
                this.dispatcherTimer.Tick += this.DispatcherTimer_Tick;
                // The interval value is taken as seconds; for example, interval 5 gives a 5-second
                // tick.
                this.dispatcherTimer.Interval = new TimeSpan(0, 0, this.timeInterval);
                this.dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// OnActivated
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // Passing activation straight to the owner keeps the owner focused while the message
            // is on screen.
            this.Owner?.Activate();
            this.Owner?.Focus();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            this.Dismiss();
        }

        /// <summary>
        /// 消除
        /// </summary>
        public void Dismiss()
        {
            this.dispatcherTimer?.Stop();
            this.Close();
        }

        /// <summary>
        /// 退出时回到指定的父窗口
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Reactivates up to two levels of owners, so the window behind a nested dialog comes
            // forward again.
            if ((this.Owner != null))
            {
                this.Owner.Activate();
                if ((this.Owner.Owner != null))
                {
                    this.Owner.Owner.Activate();
                }
            }
        }
    }
}
