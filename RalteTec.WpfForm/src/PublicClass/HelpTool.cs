using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Newtonsoft.Json;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 公共帮助方法：网络、设备信息、屏幕与DPI、输入检查、日志上传
    /// </summary>
    public static partial class HelpTool
    {
        /// <summary>
        /// 设备信息（启动时获取一次）
        /// </summary>
        public static MobileLogModel mobileLog;

        /// <summary>
        /// 是否有可用网络
        /// </summary>
        public static bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// The device details are sent as one JSON string in Config.
        /// </summary>
        public static MobileLogModel GetDeviceInfomation()
        {
            var info = new Dictionary<string, string>
            {
                { "os", Environment.OSVersion.VersionString },
                { "is64BitOperatingSystem", Environment.Is64BitOperatingSystem.ToString() },
                { "processorCount", Environment.ProcessorCount.ToString() },
                { "clrVersion", Environment.Version.ToString() },
                { "appVersion", APPUtils.GetAppVersion() },
                { "language", CultureInfo.CurrentUICulture.Name },
            };
            return new MobileLogModel { Config = JsonConvert.SerializeObject(info) };
        }

        /// <summary>
        /// 1.0 means 96 DPI, e.g. 1.5 at 144 DPI.
        /// </summary>
        public static (double, double) GetDpiScale(this Visual visual)
        {
            DpiScale dpi = VisualTreeHelper.GetDpi(visual);
            return (dpi.DpiScaleX, dpi.DpiScaleY);
        }

        public static (double, double) GetDpiScale(this Window owner, Visual visual)
        {
            return GetDpiScale(visual);
        }

        public static System.Windows.Forms.Screen GetScreenFrom(this Window window)
        {
            return System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);
        }

        /// <summary>
        /// 无网络提示页面
        /// </summary>
        public static string GetNoWifiUrl()
        {
            return LanguageConfigHelper.IsZh_cn() ? PathConfig.NoWifiHtmlChPath : PathConfig.NoWifiHtmlEnPath;
        }

        /// <summary>
        /// 画布缩放值转为百分数，如1.5为150
        /// </summary>
        public static int GetScalePercentValue(this float scale)
        {
            // For example, 1.234 gives 123.
            return (int)Math.Round(scale * 100);
        }

        public static (bool isValid, double outputData) CheckDrawSettingDoubleTextValue(string inputText)
        {
            // Uses the invariant culture, so "1.5" parses and "1,5" does not; on failure
            // outputData is 0.
            bool isValid = double.TryParse(inputText, NumberStyles.Float, CultureInfo.InvariantCulture, out double outputData);
            return (isValid, outputData);
        }

        public static (bool isValid, int outputData) CheckDrawSettingIntegerTextValue(string inputText)
        {
            // "12.0" and "1,000" fail; on failure outputData is 0.
            bool isValid = int.TryParse(inputText, NumberStyles.Integer, CultureInfo.InvariantCulture, out int outputData);
            return (isValid, outputData);
        }

        /// <summary>
        /// 上传以前的错误日志（不含当天），上传成功后删除
        /// </summary>
        public static async void UploadErrorLog()
        {
            // Any exception ends the whole upload and is logged; files already uploaded stay
            // deleted.
            try
            {
                string logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalteTec", "Logs");
                if (!IsConnected || !Directory.Exists(logFolder))
                {
                    return;
                }
                // Today's log, named by the local date, is left in place; only older files are
                // uploaded.
                string today = DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                using (var client = new HttpClient())
                {
                    foreach (string file in Directory.GetFiles(logFolder, "*.log"))
                    {
                        if (Path.GetFileName(file) == today)
                        {
                            continue;
                        }
                        var content = new MultipartFormDataContent();
                        content.Add(new StringContent(APPUtils.GetUUID()), "udid");
                        content.Add(new ByteArrayContent(File.ReadAllBytes(file)), "file", Path.GetFileName(file));
                        var response = await client.PostAsync(UrlConfig.PostErrorLogUrl, content);
                        // A file is deleted only after a successful response; a failed upload
                        // leaves it for the next run.
                        if (response.IsSuccessStatusCode)
                        {
                            File.Delete(file);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                KDLogger.RalteTecLogger.Error(ex, "UploadErrorLog");
            }
        }

        /// <summary>
        /// 上传识别图片与识别结果
        /// </summary>
        public static async void UploadRecognitionData(string filePath, string data)
        {
            // A missing file throws into the catch below and is only logged.
            try
            {
                using (var client = new HttpClient())
                {
                    var content = new MultipartFormDataContent();
                    content.Add(new StringContent(APPUtils.GetUUID()), "udid");
                    content.Add(new StringContent(data ?? ""), "data");
                    content.Add(new ByteArrayContent(File.ReadAllBytes(filePath)), "file", Path.GetFileName(filePath));
                    await client.PostAsync(UrlConfig.RalteTecOcrRecognitionRecordUrl, content);
                }
            }
            catch (Exception ex)
            {
                KDLogger.RalteTecLogger.Error(ex, "UploadRecognitionData");
            }
        }
    }
}
