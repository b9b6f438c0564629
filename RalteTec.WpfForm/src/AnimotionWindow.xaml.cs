/*
 * Shows a window whose center text cycles through a fixed list, and which refuses to close until
 * Exit is called. The constructor starts a background task that, every 1200 ms, pushes the next
 * list entry into img_center_in through the dispatcher. Closing is cancelled while NeedExit is
 * false. Exit sets that flag, signals the shared token so the loop stops at its next check, and
 * then closes.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Media.Effects;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// AnimotionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AnimotionWindow : Window
    {
        //当前窗口是否允许关闭
        public bool NeedExit { get; set; } = false;

        //切换化学元素缩写的当前时间
        private int TextDisplayDuration { get; set; } = 600;

        //取消endlessTask的线程
        private readonly CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

        //数据存储
        private readonly List<string> names = new List<string>()
        {
            "\uE621","\uE633","\uE628","\uE63A","\uE62B",
            "\uE640","\uE62F","\uE637","\uE62D","\uE630",
            "\uE64A","\uE649","\uE63D","\uE63C","\uE63E",
            "H","\uE662","\uE672","N","\uE694",
            "\uE699","\uE6AB","\uE6B4"
        };

        public AnimotionWindow()
        {
            InitializeComponent();
            RepeatChemText();
            this.Closing += AnimotionWindow_Closing;
        }

        #region "公开方法"

        //关闭流程
        private void AnimotionWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any close request that does not come through Exit is cancelled here.
            if (!NeedExit)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        ///  退出OCR解析,关闭动画
        /// </summary>
        public void Exit()
        {
            NeedExit = true;
            // The loop tests this token on every pass, so it ends within one sleep period.
            this.cancelTokenSource.Cancel();
            this.Close();
        }

        #endregion

        #region "私有方法"

        /// <summary>
        /// 开启循环切换文字的任务
        /// </summary>
        private void RepeatChemText()
        {
            Task.Run(() =>
            {
                int k = 0;
                // Runs at most names.Count * 100 passes (23 * 100 = 2300, about 46 minutes at 1200
                // ms each), or until cancellation.
                while (k < names.Count * 100 && !this.cancelTokenSource.IsCancellationRequested)
                {
                    // Each entry stays visible for 2 * 600 = 1200 ms.
                    Thread.Sleep(2 * TextDisplayDuration);
                    // The text block belongs to the UI thread, so the update is marshalled through
                    // Invoke. k % Count wraps the index, so pass 23 shows entry 0 again.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        img_center_in.Text = names[k % names.Count];
                    }));
                    k++;
                }

            }, this.cancelTokenSource.Token);
        }

        #endregion
    }
}
