/*
 * Chromium browser control that, through its parameterless constructor, creates its offscreen
 * browser once the control is loaded. After each frame load, it shifts its margin by one pixel on
 * machines whose active graphics adapter name contains one of two strings, and restores the margin
 * 200 ms later from a background thread. The adapter name comes from a WMI query each time
 * ShakeWeb runs. The string-address constructor wires neither handler, and the request-context
 * constructor wires only Loaded.
 */
using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Threading;

namespace RalteTec.WpfForm.CSharpControl
{
    public sealed class RalteTecWebBrowser : ChromiumWebBrowser
    {
        public RalteTecWebBrowser()
            : base()
        {
            this.Loaded += new RoutedEventHandler(RalteTecWebBrowser_Loaded);
            this.FrameLoadEnd += RalteTecWebBrowser_FrameLoadEnd; ;
        }
        public RalteTecWebBrowser(string initialAddress) : base(initialAddress) { }
        public RalteTecWebBrowser(string a, IRequestContext context)
        {
            this.Loaded += new RoutedEventHandler(RalteTecWebBrowser_Loaded);
        }

        private void RalteTecWebBrowser_Loaded(object sender, RoutedEventArgs e)
        {
            // 避免设计模式下的报错
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // ApplyTemplate builds the control template before CreateOffscreenBrowser creates the
            // underlying browser at a 400 by 400 initial size.
            this.ApplyTemplate();
            // 关于离屏渲染的API操作
            this.CreateOffscreenBrowser(new System.Windows.Size(400, 400));
        }

        /// <summary>
        /// FrameLoadEnd fires for each frame, subframes included, and off the UI thread, which is
        /// why ShakeWeb goes through the Dispatcher.
        /// </summary>
        private void RalteTecWebBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            //加载完成后抖动一下界面避免点击无效的问题
            ShakeWeb();
        }

        public void ShakeWeb()
        {
            this.Dispatcher.Invoke(() =>
            {
                string graphicName = GetCurrentGraphicDeviceName();

                // Contains on an empty name is false, so a failed or empty WMI query leaves the
                // margin alone.
                if (graphicName.Contains("Iris(R) Xe Graphics") || graphicName.Contains("UHD Graphics 730")) //这个款显卡
                {
                    Thickness defaultMargin = this.Margin;
                    // Left and Top grow by one pixel, e.g. (0,0,0,0) becomes (1,1,0,0), which
                    // changes the layout and redraws the control.
                    this.Margin = new Thickness(defaultMargin.Left + 1, defaultMargin.Top + 1, defaultMargin.Right, defaultMargin.Bottom);
                    //newThread 设置独立线程任务
                    Thread newThread = new Thread(new ThreadStart(
                        delegate ()
                        {
                            // The wait runs on its own thread so the UI thread is not blocked for
                            // 200 ms, and the restore is sent back through the Dispatcher.
                            Thread.Sleep(200);//当前线程睡眠 200毫秒
                            this.Dispatcher.Invoke(() =>
                            {
                                this.Margin = new Thickness(defaultMargin.Left, defaultMargin.Top, defaultMargin.Right, defaultMargin.Bottom);
                            });

                        })
                    );
                    // Marked as background so a pending restore does not keep the process alive on
                    // exit.
                    newThread.IsBackground = true;
                    newThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    newThread.Start();
                }

            });
            
        }

        /// <summary>
        /// 获取当前显卡信息
        /// </summary>
        /// <returns>当前显卡信息</returns>
        private string GetCurrentGraphicDeviceName()
        {
            string graphicDeviceName = string.Empty;
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
                foreach (ManagementObject item in searcher.Get())
                {
                    // Each controller whose Availability equals 3 has its Name appended with no
                    // separator, so two such adapters give one run-together string that Contains
                    // still searches. A null Availability fails the unboxing cast, and the catch
                    // returns the names gathered up to that point.
                    if ((UInt16)item["Availability"] == 3)
                    {
                        graphicDeviceName += item["Name"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
            }


            return graphicDeviceName;
        }
    }
}
