/*
 * Loads UI preferences once from the JSON file at PathConfig.OtherUIConfigFilePath and caches them
 * in a static field. Later reads return that same object, so changes a caller makes to it are seen
 * by every other caller. WriteOtherUIConfigFromConfigFile serializes whatever model it is given to
 * the file and does not touch the cache. The proxy helpers read the saved ProxyData, and
 * ApplyProxy installs it as WebRequest.DefaultWebProxy.
 */
using RalteTec.Config;
using RalteTec.WpfForm.Model;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using RalteTec.WpfForm.Pages;


namespace RalteTec.WpfForm.Logic
{
    public class OtherUIConfigHelper
    {
        /// <summary>
        /// Null until the first load; nothing in this class clears it, so the file is read at most
        /// once per process.
        /// </summary>
        private static OtherUIConfigModel otherUIConfig;
        public static OtherUIConfigModel GetOtherUIConfigFromConfigFile()
        {
            if (otherUIConfig == null)
            {
                //不存在则自动创建文件
                if (!File.Exists(PathConfig.OtherUIConfigFilePath))
                {
                    File.Create(PathConfig.OtherUIConfigFilePath).Close();
                }

                otherUIConfig = JsonConvert.DeserializeObject<OtherUIConfigModel>(Common.TextFileHelper.ReadFile(PathConfig.OtherUIConfigFilePath));
                // When deserialization yields null, these defaults are used instead, and they are
                // not written back to the file.
                if (otherUIConfig == null)
                {
                    otherUIConfig = new OtherUIConfigModel
                    {
                        FileManageViewStatus = true,
                        PaletteCShowStyle = (int)TalleFen.GCShowStyle.Normal,
                        DisableHintCopyCDX = false,
                        SmartGuidesStatus = true             
                    };

                }
                // Fills in sub-objects that are missing from the file even when the rest of the
                // model loaded.
                if (otherUIConfig.formatValue == null)
                {
                    otherUIConfig.formatValue = new TalleFen.GFormatValue();
                }
                if (otherUIConfig.pageModel == null)
                {
                    otherUIConfig.pageModel = KDPageModel.InfinitePage();
                }
            }
            // Runs on every call, outside the cache check, so a null or emptied list is refilled
            // with these ten default colour strings on the next read.
            if (otherUIConfig.TempColors == null || otherUIConfig.TempColors.Count <= 0)
            {
                otherUIConfig.TempColors = new List<string>() 
                { 
                    "#FF000000",
                    "#FF808080",
                    "#FFFFFE02",
                    "#FFFDA604",
                    "#FFFF69B4",
                    "#FFCC8641",
                    "#FF4068E2",
                    "#FF85CEEA",
                    "#FF008083",
                    "#FFFE6347"
                };

            }

            return otherUIConfig;
        }
        public static void WriteOtherUIConfigFromConfigFile(OtherUIConfigModel configModel)
        {
            // Writes only the passed model; the cache changes only if the caller passed the cached
            // instance itself.
            string jsonString = JsonConvert.SerializeObject(configModel);
            Common.TextFileHelper.WriteFile(PathConfig.OtherUIConfigFilePath, jsonString);
        }

        public static bool ProxyEnable()
        {
            OtherUIConfigModel configModel = GetOtherUIConfigFromConfigFile();
            // Enabled only when ProxyData is present and its ProxyEnable flag is set.
            if (configModel != null && configModel.ProxyData != null && configModel.ProxyData.ProxyEnable)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// "host:port" of the saved proxy.
        /// </summary>
        public static string ProxyAddress()
        {
            ProxySetModel proxy = GetOtherUIConfigFromConfigFile().ProxyData;
            // Throws NullReferenceException if ProxyData is null, which ApplyProxy avoids by
            // calling ProxyEnable first; Host "myproxy" with Port 8080 gives "myproxy:8080".
            return proxy.Host + ":" + proxy.Port;
        }

        /// <summary>
        /// Called at start: with the saved proxy enabled, the program's HttpClient and WebClient
        /// requests go through it (the browser gets it in App.InitCefSharpSetting).
        /// </summary>
        public static void ApplyProxy()
        {
            if (ProxyEnable())
            {
                // WebProxy treats the scheme-less "host:port" as an http address; when the proxy
                // is disabled, the default proxy is left as it was.
                WebRequest.DefaultWebProxy = new WebProxy(ProxyAddress());
            }
        }
    }
}
