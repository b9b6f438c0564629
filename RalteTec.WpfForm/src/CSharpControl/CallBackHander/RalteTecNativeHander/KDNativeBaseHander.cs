/*
 * Base for native handlers that download files and report progress to the page. download starts a
 * WebClient transfer with a token header. It then emits kd.callbackStatusData(taskId, kind, data)
 * calls: 'start' with the file path after the transfer is queued, 'progress' with byte counts, and
 * 'complete' with the path once the transfer ends, after DownLoadSuccess or DownLoadFail. The
 * dispatch members are empty defaults: HanderName is empty and backAction returns null.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    //自定义api基类
    public class KDNativeBaseHander : CallBackBaseHander
    {
        /// <summary>
        /// Set by derived classes; while it is null, the status scripts are built but never sent.
        /// </summary>
        protected RalteTecWebBrowser webBrowser;
        /// <summary>
        /// First creates the target folder and any missing parents, e.g. 'C:\dl\a' for
        /// 'C:\dl\a\f.zip'. For a root path, GetDirectoryName returns null and CreateDirectory
        /// throws before any transfer starts.
        /// </summary>
        protected void download(string taskId,string url,string token,string filePath)
        {

            //有可能目录不存在
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            using (WebClient webClient = new WebClient())
            {
                // TotalBytesToReceive is -1 when the server sends no length, so in that case the
                // page receives total -1.
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(
                 (object s, DownloadProgressChangedEventArgs e) =>
                 {
                     progress(taskId,e.TotalBytesToReceive,e.BytesReceived);
                 });
                // On an error or a cancellation, the partial file is deleted before DownLoadFail
                // runs, so the failure hook gets a path that no longer exists; complete is sent
                // for both outcomes.
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(
                                    (object s, AsyncCompletedEventArgs e) =>
                                    {
                                        if (e.Cancelled == false && e.Error == null)
                                        {
                                            DownLoadSuccess(filePath);
                                        }
                                        else
                                        {
                                            File.Delete(filePath);
                                            DownLoadFail(filePath);
                                        }
                                        complete(taskId, filePath);
                                    });
                // The header has to be in place before DownloadFileAsync issues the request.
                webClient.Headers.Add("token", token);
                webClient.DownloadFileAsync(new Uri(url), filePath);
                // DownloadFileAsync returns at once, and start is reported after the transfer has
                // been queued.
                start(taskId, filePath);
            }
                               

        }
        protected virtual void DownLoadFail(string filePath)
        {

        }
        protected virtual void DownLoadSuccess(string filePath)
        {

        }
        private static string EscapeJsString(string value)
        {
            // Backslashes are doubled before quotes are escaped. In the other order, the backslash
            // added for a quote would itself be doubled and the quote would end the literal.
            // Example: C:\dir\o'k becomes C:\\dir\\o\'k.
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        protected void start(string taskId,string filePath)
        {
            StringBuilder jsBuilder = new StringBuilder();
            // Produces, for task t1, kd.callbackStatusData('t1','start','C:\\dl\\f.zip').
            jsBuilder.Append("kd").Append(".").Append("callbackStatusData")
                     .Append("(")
                     .Append("'" + taskId + "'").Append(",")
                     .Append("'start'").Append(",")
                     .Append("'"+ EscapeJsString(filePath) + "'")
                     .Append(")");
            String backJsonResutl = jsBuilder.ToString();
            // Exceptions from ExecuteScriptAsync are swallowed, so status reporting does not
            // interrupt the download flow.
            try
            {

                if (webBrowser != null)
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(webBrowser, backJsonResutl);
            }
            catch (Exception eee)
            { }
        }
        protected void progress(string taskId,long total,long current)
        {
            StringBuilder jsBuilder = new StringBuilder();
            // The data argument is a JS object literal, e.g. total 2048 and current 512 give
            // {total:2048,current:512}.
            jsBuilder.Append("kd").Append(".").Append("callbackStatusData")
                     .Append("(")
                     .Append("'" + taskId + "'").Append(",")
                     .Append("'progress'").Append(",")
                     .Append("{total:"+ total.ToString()+",current:"+current.ToString() +"}")
                     .Append(")");
            String backJsonResutl = jsBuilder.ToString();
            try
            {

                if (webBrowser != null)
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(webBrowser, backJsonResutl);
            }
            catch (Exception eee)
            { }
        }
        /// <summary>
        /// Called from DownloadFileCompleted after the success or failure hook has run.
        /// </summary>
        protected void complete(string taskId,string filePath)
        {
            StringBuilder jsBuilder = new StringBuilder();
            jsBuilder.Append("kd").Append(".").Append("callbackStatusData")
                     .Append("(")
                     .Append("'" + taskId + "'").Append(",")
                     .Append("'complete'").Append(",")
                     .Append("'" + EscapeJsString(filePath) + "'")
                     .Append(")");
            String backJsonResutl = jsBuilder.ToString();
            try
            {

                if (webBrowser != null)
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(webBrowser, backJsonResutl);
            }
            catch (Exception eee)
            { }

        }
        public override void action(string param)
        {

        }

        public override string backAction(string param)
        {
            return null;
        }

        public override string HanderName()
        {
            return "";
        }
    }
}
