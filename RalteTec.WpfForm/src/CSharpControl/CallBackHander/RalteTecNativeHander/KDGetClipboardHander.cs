/*
 * Reads chemistry data from the clipboard and sends it back to the page. action clears backJson
 * and asks ClipObjectTool.GetData, on the UI thread, to hand the clipboard object to
 * ClipObjectCallback. The callback converts CDX or KDX streams into a JSON string stored in
 * backJson. action then escapes that string and the original param and calls
 * kd.callbackData(param, json) in the browser. backJson is the only link between the callback and
 * the reply, so the reply carries whatever the callback had stored by the time Invoke returned.
 */
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.OLE;
using RalteTec.WpfForm.PublicClass;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class KDGetClipboardHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;
        /// <summary>
        /// Reset at the start of every action, so a call with no matching clipboard content replies
        /// with an empty string.
        /// </summary>
        private string backJson = "";
        public KDGetClipboardHander(RalteTecWebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
        }
        public override void action(string param)
        {
            backJson = "";
            if ( webBrowser != null)
            {
                webBrowser.Dispatcher.Invoke(new Action(() =>
                {
                     
                    Raltetec.ClipObject.ClipObjectTool.GetData(ClipObjectCallback);

                }));

                string serverJsUrl = "kd.callbackData";
                // Both values are placed inside single-quoted literals in the script, so each goes
                // through Regex.Escape and then has its single quotes backslash-escaped.
                backJson = Regex.Escape(backJson).Replace("'", "\\'");
                string safeParam = Regex.Escape(param ?? "").Replace("'", "\\'");
                // Example: param 'a1' and json '{}' give kd.callbackData('a1','\{}'), because
                // Regex.Escape escapes '{' but not '}'.
                string serverJS = serverJsUrl + "(" + "'" + safeParam + "'" + "," + "'" + backJson + "'" + ")";
                try
                {
                    // The script is only queued and not awaited; an exception while queuing it is
                    // swallowed.
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(webBrowser, serverJS);
                }
                catch (Exception ex)
                {
                }
            }
        }

        public override string backAction(string param)
        {
            return "";
        }


        private void ClipObjectCallback(Raltetec.ClipObject.ClipObjectType type, MemoryStream data, string ext)
        {
            //获取剪贴板或者剪切板上CDX、KDX文件流
               if(type== Raltetec.ClipObject.ClipObjectType.ClipCDX|| type == Raltetec.ClipObject.ClipObjectType.OfficeCDX||type== Raltetec.ClipObject.ClipObjectType.WPSOfficeCDX)
            {
                // All three CDX sources share one path: the stream is saved to a temp file, and
                // FileCommonTool turns that file into JSON.
                string tempCdxPath = FileCommonTool.SaveTempCdxFileInStream(data);
                string kdjson = FileCommonTool.GetFileContentJson(tempCdxPath, false);
                backJson = kdjson;
            }
            else if (type == Raltetec.ClipObject.ClipObjectType.ClipKDX || type == Raltetec.ClipObject.ClipObjectType.OfficeKDX || type == Raltetec.ClipObject.ClipObjectType.WPSOfficeKDX)
            {
                //获取剪贴板或者剪切板上kdx文件 
                try
                {
                    // KDX data is exported to a file first, converted by KDDataLibUtil into a
                    // native string buffer, copied into a managed string, and then the buffer is
                    // freed and the file deleted.
                    string path = OLEFileTool.ExportKdxFromKdxo(data, RalteTec.Config.PathConfig.OleNewDataPathClipboard);
                    IntPtr ptrData = KDDataLibUtil.ConvertKDXFile2Json(path, false, false, false, true, true);
                    // The copy has to happen before FreeHGlobal releases the buffer below.
                    string kdJson = StringConvertTool.IntPtrToStringUniString(ptrData);
                    //释放ptrData
                    Marshal.FreeHGlobal(ptrData);
                    if (File.Exists(path))
                        File.Delete(path);
                    backJson = kdJson;
                }
                catch (Exception ex)
                {
                    // A conversion failure leaves backJson as it was, empty after the reset in
                    // action, and is only written to the console.
                    Console.WriteLine("KDX Convert:" + ex.Message);
                }
            }
            // The stream is closed here for every type, matched or not, so nothing may use it
            // after the callback returns.
            if (data != null)
            {
                try
                {
                    data.Close();
                }
                catch (Exception ex)
                {
                    KDLogger.Error("MainWindow", "关闭数据流发生错误", ex);
                }
            }
        }

        public override string HanderName()
        {
            return KDNativeHanderName.getClipChemKDJson;
        }
    }
    }
