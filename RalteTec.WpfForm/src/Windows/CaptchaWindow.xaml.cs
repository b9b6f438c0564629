/*
 * Hosts a slide captcha page in an embedded Chromium control and reports its outcome to
 * subscribers of CaptchaResultBack. The page is Chinese or English depending on the stored UI
 * language. A nested callback object is handed to the browser control, and when the page calls
 * onSlideData with JSON, the parsed data flows into CaptchaBack. After every frame load the window
 * calls setup on the page with a platform value. CaptchaBack waits one second for a real result,
 * then on the UI thread raises the event at most once and closes the window; the close button
 * sends null.
 */
using CefSharp;
using RalteTec.Config;
using RalteTec.WpfForm.CSharpControl;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.UserControls;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// CaptchaWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CaptchaWindow : BaseWindow
    {
        public event Action<CaptchaBackData> CaptchaResultBack;

        /// <summary>
        /// Set on the first delivery so CaptchaResultBack fires and Close runs only once, even if
        /// the page result and the close button both arrive.
        /// </summary>
        private bool resultRaised;

        public CaptchaWindow()
        {
            InitializeComponent();
            load();

            CaptchaCallBack captchaCallBack = new CaptchaCallBack();
            captchaCallBack.CaptchaResultBack += CaptchaBack;

            sharpControl.Register(captchaCallBack);
        }

        void load()
        {
            string LocalCode = LanguageConfigHelper.GetUILanguage();
            LanguageCode languageCodes = LanguageCode.ZH;
            if (!string.IsNullOrEmpty(LocalCode))
            {
                // The setting holds the integer value of LanguageCode; an empty setting keeps ZH,
                // and a non-numeric one makes int.Parse throw.
                languageCodes = (LanguageCode)(int.Parse(LocalCode));
            }
            string url = UrlConfig.AwscEn;
            // Every language other than ZH gets the English page.
            if (languageCodes == LanguageCode.ZH)
            {
                url = UrlConfig.AwscZh;
            }
            sharpControl.loadUrl(url);
            // Refresh calls load again, so the handler is detached first to keep a single
            // subscription and setup runs once on each frame load.
            sharpControl.cefsharp.FrameLoadEnd -= Browser_FrameLoadEnd;
            sharpControl.cefsharp.FrameLoadEnd += Browser_FrameLoadEnd;
        }


        class CaptchaCallBack : CallBackBaseObject
        {
            public event Action<CaptchaBackData> CaptchaResultBack;
            /// <summary>
            /// Page fields map onto CaptchaBackData by name; malformed JSON makes JsonConvert
            /// throw, and a JSON null yields no event.
            /// </summary>
            public void onSlideData(string opt)
            {
                //opt为滑动验证通过后返回到参数,在这里可以进行验证验证信息是否通过
                var data = JsonConvert.DeserializeObject(opt, typeof(CaptchaBackData)) as CaptchaBackData;

                if (data != null)
                {
                    CaptchaResultBack?.Invoke(data);
                }


            }
            public override String GetCallBackObjectName()
            {
                return "NOBOT";
            }
        }



        private void Browser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            Param param = new Param();
            param.platform = 3;

            // 序列化过程
            string d = JsonConvert.SerializeObject(param);
            // Produces a call such as setup({"platform":3}) and runs it on every frame load,
            // subframes included.
            string code = $"setup({d})";
            sharpControl.cefsharp.ExecuteScriptAsync(code);


            // Only the main frame gets its scrollbars hidden.
            if (e.Frame.IsMain)
            {
                e.Browser.MainFrame.ExecuteJavaScriptAsync("document.body.style.overflow = 'hidden'", "about:blank");
            }

        }


        /// <summary>
        /// A real result is delayed one second on a pool thread, while null goes straight through.
        /// Dispatcher.Invoke moves delivery onto the UI thread, because the browser callback may
        /// arrive on another thread.
        /// </summary>
        public async void CaptchaBack(CaptchaBackData data)
        {
            if (data != null)
            {
                await Task.Run(() =>
                {
                    Thread.Sleep(1000);
                    return true;
                });
            }
            this.Dispatcher.Invoke(() =>
            {
                if (resultRaised)
                {
                    return;
                }
                resultRaised = true;
                CaptchaResultBack?.Invoke(data);
                Close();
            });
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers receive null, which signals no captcha data, and the window closes
            // without the delay.
            CaptchaBack(null);
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the page, so setup runs again on the new frames.
            load();
        }




        private class Param
        {
            public int platform;
        }


        /// <summary>
        /// Field names must match the JSON keys the page sends.
        /// </summary>
        public class CaptchaBackData
        {
            public string scene;
            public string nc_token;
            public string sessionid;
            public string sig;
        }
    }
}
