using CefSharp;
using CefSharp.Wpf;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Config.FixedConfigData;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.Windows;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The Title of MainWindow.xaml; a second instance finds the running main window by it.
        /// </summary>
        private const string MainWindowTitle = "RalteTec";

        private const int WM_COPYDATA = 74;

        /// <summary>
        /// Held for the life of the process; a second start finds it and hands its files on.
        /// </summary>
        private static Mutex singleInstanceMutex;

        /// <summary>
        /// What this start asks the main window to do; read once MainWindow has loaded.
        /// </summary>
        public static StartDataModel StartDataModel { get; set; } = new StartDataModel();

        /// <summary>
        /// Initialises CefSharp once per process; the callers check Cef.IsInitialized first.
        /// </summary>
        public static void InitCefSharpSetting()
        {
            if (Cef.IsInitialized)
            {
                return;
            }
            CefSettings settings = new CefSettings
            {
                CachePath = PathConfig.BrowserLocalStoragePath,
                Locale = LanguageConfigHelper.GetAppLanguage(),
            };
            if (OtherUIConfigHelper.ProxyEnable())
            {
                settings.CefCommandLineArgs.Add("proxy-server", OtherUIConfigHelper.ProxyAddress());
            }
            Cef.Initialize(settings);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            LanguageConfigHelper.InitUILanguageResourceFileAndApplicationLanguageStatus(LanguageConfigHelper.GetUILanguage());
            PathConfig.SetDbFileName(AtomDataConfig.SupDBFileName, AtomDataConfig.AtomDBFileName);

            StartDataModel = new StartDataModel { DataType = (int)StartDataType.OpenWindow };
            foreach (string arg in e.Args)
            {
                string extension = Path.GetExtension(arg)?.ToLower();
                if (File.Exists(arg) && (FileTypeExtentionHelper.CheckFileExtentionIsSuported(extension) || extension == ".kdxo"))
                {
                    StartDataModel.Files.Add(arg);
                }
            }
            if (StartDataModel.Files.Count > 0)
            {
                StartDataModel.DataType = (int)StartDataType.OpenFile;
            }

            singleInstanceMutex = new Mutex(true, "RalteTec.WpfForm.SingleInstance", out bool createdNew);
            if (!createdNew)
            {
                // Another instance runs: it opens the files, this one ends. While the other one
                // still shows its start-up window, its main window is looked for again for a while.
                IntPtr mainWindowHandle = RalteTec.WpfForm.MainWindow.FindWindow(null, MainWindowTitle);
                for (int i = 0; i < 30 && mainWindowHandle == IntPtr.Zero && StartDataModel.Files.Count > 0; i++)
                {
                    Thread.Sleep(500);
                    mainWindowHandle = RalteTec.WpfForm.MainWindow.FindWindow(null, MainWindowTitle);
                }
                if (mainWindowHandle != IntPtr.Zero)
                {
                    string json = JsonHelper.Serializer(StartDataModel);
                    StartDataStruct data;
                    data.dwData = IntPtr.Zero;
                    data.lpData = json;
                    data.cbData = Encoding.Default.GetBytes(json).Length + 1;
                    RalteTec.WpfForm.MainWindow.SendMessage(mainWindowHandle, WM_COPYDATA, 0, ref data);
                }
                Shutdown();
                return;
            }

            KDDataInitial.CopyNewDataToAppDataDB();

            // StartupWindow opens MainWindow when the start-up data is ready.
            new StartupWindow().Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (Cef.IsInitialized)
            {
                Cef.Shutdown();
            }
            base.OnExit(e);
        }
    }
}
