/*
 * Loads a feedback web page in an embedded Chromium browser, passing token, language, device ids,
 * versions and Base64-encoded device configuration in the query string. A FeedbackObject is
 * registered under the name RalteTecJs so the page can call back into showMessage and closeWindow.
 * Both callbacks run their work through the window's Dispatcher. Device configuration is read once
 * and cached in the shared static HelpTool.mobileLog.
 */
using CefSharp;
using RalteTec.Config;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using System.Windows;

namespace RalteTec.WpfForm.Windows
{
	/// <summary>
	/// FeedbackWindow.xaml 的交互逻辑
	/// </summary>
	public partial class FeedbackWindow : Window
	{
		public FeedbackWindow()
		{
			InitializeComponent();
			
			BrowserSettings settings = new BrowserSettings()
			{
				FileAccessFromFileUrls = CefState.Enabled,
				UniversalAccessFromFileUrls = CefState.Enabled,
				WebSecurity = CefState.Enabled
			};
			
			// Legacy binding lets the page use the registered object without a separate bind call
			// in script.
			windowFormsHost.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
			var deviceData= http.HttpManager.GetWebDeviceData();
			MobileLogModel mobileLog= getMobileLog();
            // Falls back to an empty configuration when no device information is available.
            string deviceJson = "";
			if(mobileLog!=null)
			{
				deviceJson=mobileLog.Config;
			}
            // Base64 turns the configuration JSON into a single query parameter value.
            string keyBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(deviceJson));
            string clientType = deviceData["VersionType"];
            // The ver parameter is a fresh 32-digit GUID, so each window requests a distinct URL.
            string url = UrlConfig.FeedbackHtmlUrl + "?ver=" + System.Guid.NewGuid().ToString("N") + "&Token=" + deviceData["token"] + "&Lang=" + ApplicationStatus.CurrentLanguagePage.LanguageShortCode + "&Udid=" + deviceData["udid"] + "&PlatformVersion=" + deviceData["platformVersion"] + "&DeviceParameters=" + keyBase64 + "&AppVersion=" + deviceData["appVersion"] + "&ClientType=" + clientType;
            windowFormsHost.Address =url;
			windowFormsHost.BrowserSettings = settings;
			
			FeedbackObject feedbackObject = new FeedbackObject(this);

			windowFormsHost.JavascriptObjectRepository.Register("RalteTecJs", feedbackObject, true);
		}

		/// <summary>
		/// Fills the shared cache on first use and reuses it later; if the lookup returns null, the
		/// next call tries again.
		/// </summary>
		private static MobileLogModel getMobileLog()
        {
			if(HelpTool.mobileLog==null)
			{
				HelpTool.mobileLog= HelpTool.GetDeviceInfomation();
			}
			return HelpTool.mobileLog;
        }

		public void showMessage(string str)
		{
			// Calls from page script arrive on a browser thread, so the message is shown on the UI
			// thread and the caller waits for it.
			this.Dispatcher.Invoke(() => {
				ViewLogic.ShowMessage(this, str);
			});
		}
		public void closeWindow()
		{
			// The owner is activated after closing so focus goes back to it.
			this.Dispatcher.Invoke((System.Action<FeedbackWindow>)((FeedbackWindow feedbackWindow) => {
				feedbackWindow.Close();
				if (this.Owner!=null)
				{
					this.Owner.Activate();
				}
			}), this);
		}
		private void BtnClose_Click(object sender, RoutedEventArgs e)
		{
			closeWindow();
		}
	}
}
