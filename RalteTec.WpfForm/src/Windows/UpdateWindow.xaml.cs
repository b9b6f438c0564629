/*
 * Shows the running version and a release-notes page fetched from the version API, and reloads
 * that page when the main window changes language. Closing only hides the window, so one instance
 * and its browser are reused. The update button looks in the update folder for the
 * highest-versioned .exe newer than the running assembly. It refuses to update while any open
 * document is unsaved. Otherwise it launches that installer after a two-second delay on a
 * background thread and closes the main window.
 */
using CefSharp;
using CefSharp.WinForms;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.WPFCanvasCore;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace RalteTec.WpfForm.Windows
{
	public partial class UpdateWindow : Window
	{
		/// <summary>
		/// Set only by the second constructor; used for language events and for checking open
		/// documents before updating.
		/// </summary>
		readonly MainWindow mainWindow;
		/// <summary>
		/// Created on the first successful version fetch and reused for later loads.
		/// </summary>
		private  ChromiumWebBrowser browser;
		public UpdateWindow()
		{
			InitializeComponent();
			this.Closing += UpdateWindow_Closing;
			this.Loaded += UpdateWindow_Loaded;
		}

        public UpdateWindow(MainWindow mainWindow) : this()
		{
			this.Owner=mainWindow;
			this.mainWindow=mainWindow;
			this.mainWindow.LanguageChangeHandler += MainWindow_LanguageChangeHandler;
		}

        private void MainWindow_LanguageChangeHandler(object sender, EventArgs e)
        {
			// Without a browser no announcement has loaded yet, so there is nothing to refresh.
			if(browser!=null)
			{
				GetNewVerionUpdateAnnouncement();
			}
        }

        private void UpdateWindow_Loaded(object sender, RoutedEventArgs e)
		{
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			
			string versionString = string.Join(".", version.Major,version.Minor,version.Build);
			txtCurrentVersion.Text = versionString;
			GetNewVerionUpdateAnnouncement();
		}

		/// <summary>
		/// The browser changes only when the HTTP call succeeds and the body reports OK; the
		/// response and body are returned for callers to inspect either way.
		/// </summary>
		public async Task<(HttpResponse, NetBean<WindowsVersionModel>)> GetNewVerionUpdateAnnouncement()
		{
			RequestParams requestParams = HttpManager.GetRequestParams();
			requestParams.Method = System.Net.Http.HttpMethod.Get;
			
			(HttpResponse response, NetBean<WindowsVersionModel> netBean) = await HttpManager.HttpRequest<NetBean<WindowsVersionModel>>(UrlConfig.WindowUpdateUrl, requestParams);
			if (response.IsSuccess && netBean.IsOk())
			{
				var model= netBean.Data;
				SetUpdateBrowser(model);
			}
			return (response, netBean);
		}

        private void SetUpdateBrowser(WindowsVersionModel versionModel)
        {
			string version = versionModel.versionCode;
			BrowserSettings settings= new BrowserSettings()
			{
				FileAccessFromFileUrls=CefState.Enabled,
				UniversalAccessFromFileUrls= CefState.Enabled,
				WebSecurity=CefState.Enabled,
			};
            // The language short code is mapped to the web API's form, and a random GUID makes
            // each request URL distinct.
            string url = UrlConfig.UpdateAnnouncementHtmlUrl+"?lang="+WebApiLanguageConfig.GetWebApiLanguageArgsByLanguageCode(ApplicationStatus.CurrentLanguagePage.LanguageShortCode)+"&vertype="+VersionConfig.GetHeadVersionType()+string.Format("&version={0}&random={1:N}", version, Guid.NewGuid());
			System.Console.WriteLine("更新公告-》"+url);
			// The first call builds the browser and puts it in the WinForms host; later calls
			// navigate the existing one.
			if(browser==null)
			{
				browser=new ChromiumWebBrowser(url);
				browser.BrowserSettings= settings;
				browser.Dock= DockStyle.Fill;
				browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled =true;
				this.windowsFormHost.Child=browser;
			}
			else
            {
				browser.Load(url);
			}
			
		}


		/// <summary>
		/// Cancelling the close and hiding keeps the window and its browser alive for the next
		/// Show.
		/// </summary>
		private void UpdateWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
			this.Hide();
			e.Cancel = true;
		}

		private void BtnClose_Click(object sender, RoutedEventArgs e)
		{
			ChromiumWebBrowser chromiumWeb= browser;
			if (chromiumWeb != null)
			{
				// Reloads the current announcement page before the window is hidden.
				chromiumWeb.Reload();
			}
			this.Hide();
			System.Windows.Application.Current.MainWindow.Activate();
		}

		private void BtnUpdate_Click(object sender, RoutedEventArgs e)
		{
			string filePath = PathConfig.UpdatePath;
			
			// The folder is created if missing, so GetFiles below does not fail and an empty
			// folder reads as "already newest".
			if (!Directory.Exists(filePath))
			{
				Directory.CreateDirectory(filePath);
			}
			string[] files = Directory.GetFiles(filePath);
			if (files.Length == 0)
			{
				string message = this.FindResource("updateIsNewestVersion").ToString();
				ViewLogic.ShowMessage(this, message);
				return;
			}
			Version nowVersion = Assembly.GetExecutingAssembly().GetName().Version;
			string updateFilePath = "";
			foreach (string path in files)
			{
				string fileName = Path.GetFileNameWithoutExtension(path);
				string fileExt = Path.GetExtension(path);
				try
				{
					if (Version.TryParse(fileName, out Version tempVersion))
					{
						if (tempVersion > nowVersion && fileExt == ".exe")
						{
							nowVersion = tempVersion;
							updateFilePath = path;
						}
					}
				}
				catch (Exception ex)
				{
					PublicClass.KDLogger.RalteTecLogger.Error(ex.StackTrace, "UpdateWindow Version");
				}
			}

			// A document tab whose EditStar contains "*" counts as unsaved and blocks the update.
			foreach (var item in this.mainWindow.paletteDocumentTabPanel.Children.OfType<KDLayoutDocument>())
			{
				if (item.EditStar != null && item.EditStar.Contains("*"))
				{
					ViewLogic.ShowMessage(this, this.FindResource("updateHasNoSaveFile") as string);
					return;
				}
			}

			if (!string.IsNullOrEmpty(updateFilePath))
			{
				// The main window is closed right after this thread starts, so the installer
				// launches about two seconds after that close.
				Thread thread = new Thread(delegate ()
				{
					Thread.Sleep(2000);
					Process process = new Process()
					{
						StartInfo = new ProcessStartInfo(updateFilePath)
					};
					process.Start();
				});
				thread.Start();
			}
			else
			{
				ViewLogic.ShowMessage(this, this.FindResource("updateIsNewestVersion").ToString());
				return;
			}
			mainWindow.Close();
		}
	}
}
