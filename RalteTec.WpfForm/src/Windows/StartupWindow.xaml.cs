/*
 * Shows a splash screen while application data loads, then opens the main window. The constructor
 * picks the English image and text when the saved language is En, applies the proxy setting and
 * starts a background whitelist fetch. It then starts AppDataIniter, whose finish event shows
 * MainWindow and closes this window.
 */
using RalteTec.Common;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// StartupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StartupWindow : Window
    {
        private AppDataIniter appDataIniter;
        public StartupWindow()
        {
            InitializeComponent();
            string language = LanguageConfigHelper.GetUILanguage();
            RalteTec.Config.LanguageCode languageCode = RalteTec.Config.LanguageCode.ZhCh;
            if (!string.IsNullOrEmpty(language))
            {
                // The saved language is the integer value of a LanguageCode. An empty value keeps
                // ZhCh.
                languageCode = (RalteTec.Config.LanguageCode)int.Parse(language);
            }
            if (languageCode == RalteTec.Config.LanguageCode.En)
            {
                StartPageImg.Source = new BitmapImage(new Uri("../Images/star_bg_en.png", UriKind.Relative));
                infoText.Text = "Loading...";
            }
            CopyRight.Text = "@2018-" + DateTime.Now.Year + " RalteTec All rights reserved.";
            OtherUIConfigHelper.ApplyProxy();
            InitDatas();

            appDataIniter = new AppDataIniter();
            // The handler is subscribed before start so that completion cannot be missed.
            appDataIniter.InitFinishEvent += InitFinishHander;
            appDataIniter.start();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
        }
        private void InitFinishHander()
        {
            if (appDataIniter != null)
            {
                // Unsubscribes first so that another raise of the event cannot open a second
                // MainWindow.
                appDataIniter.InitFinishEvent -= InitFinishHander;
            }
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
            // MainWindow is shown before this window closes, so an open window remains under WPF's
            // default shutdown-on-last-window mode.
            this.Close();
        }

        protected void InitDatas()
        {
            // The whitelist is fetched on a separate named thread, so the splash constructor does
            // not wait for it.
            KDThread colorThread = new KDThread(new System.Threading.ThreadStart(KDWhitelistManager.CreateInstance().GetWhitelist), "GetWhitelist");
            colorThread.Start();
        }
    }
}
