/*
 * Handles a download request from the web page, whose JSON parameter carries a task id, a URL and
 * a header with a token and an optional file name. On the browser's UI thread the user picks a
 * save path, and the file is then fetched asynchronously with the token sent as an HTTP header.
 * Start, progress, completion and errors are reported twice: to the page by running
 * kd.callbackStatusData scripts, and to the host through the three events passed to the
 * constructor. A static flag shared by all instances makes action return silently while a download
 * is marked as running.
 */
using CefSharp;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.WorkStation;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public class DownLoadHander : CallBackBaseHander
    {
        private RalteTecWebBrowser webBrowser;
        /// <summary>
        /// Shared by every instance. Set in download, and cleared when the WebClient completes or
        /// when action catches an exception.
        /// </summary>
        private static Boolean isDownloadIng = false;
        /// <summary>
        /// The delegates passed in become the first subscribers of the events below; any of them
        /// may be null, and each event is null-checked before it is raised.
        /// </summary>
        public DownLoadHander(RalteTecWebBrowser webBrowser, ElnFileDownManager.DownLoadStartHandler DownLoadStart,
            ElnFileDownManager.DownLoadProgressHandler DownLoadProgress, ElnFileDownManager.DownLoadEndHandler DownLoadEnd)
        {
            this.webBrowser = webBrowser;
            this.DownLoadStart = DownLoadStart;
            this.DownLoadProgress = DownLoadProgress;
            this.DownLoadEnd = DownLoadEnd;
        }

        public event ElnFileDownManager.DownLoadProgressHandler DownLoadProgress;
        public event ElnFileDownManager.DownLoadStartHandler DownLoadStart;
        public event ElnFileDownManager.DownLoadEndHandler DownLoadEnd;



        public override void action(string param)
        {
            try
            {
                // A request that arrives while the flag is set is dropped, and the page gets no
                // reply.
                if (isDownloadIng)
                {
                    return;
                }
                // A JSON literal null deserializes to a null model, and the request is then
                // ignored.
                var model = JsonConvert.DeserializeObject(param, typeof(FileDownModel)) as FileDownModel;
                if (webBrowser != null && model != null)
                {

                    // The save dialog must run on the browser's UI thread; download is started
                    // from inside this delegate once the user confirms.
                    webBrowser.Dispatcher.Invoke(() =>
                    {
                        var filename = model.header.filename;
                        // When the header gives no name, one is derived from the URL.
                        if (String.IsNullOrEmpty(filename))
                        {
                            filename = getFileName(model.url);

                        }
                        string FileExtEx = System.IO.Path.GetExtension(filename);
                        var sfd = new System.Windows.Forms.SaveFileDialog();
                        // Offers only the suggested file's extension; for "report.pdf" the filter
                        // is "*.pdf|*.pdf".
                        sfd.Filter = "*" + FileExtEx + "|*" + FileExtEx;
                        sfd.FilterIndex = 0;
                        sfd.RestoreDirectory = true;
                        sfd.FileName = filename;
                        if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            var filePath = sfd.FileName.ToString();
                            download(model.taskId, model.url, model.header.token, filePath);
                        }
                    });

                }

            }
            catch (Exception ex)
            {
                // Malformed JSON, a relative URL passed to new Uri, or any other exception ends up
                // here; clearing the flag keeps later requests from being dropped.
                isDownloadIng = false;

            }



        }

        public override string backAction(string param)
        {
            return "";
        }

        /// <summary>
        /// Tries three sources in turn: the filepath query parameter, then the URL-decoded last
        /// path segment, then a timestamp. For a URL ending in /files/a%20b.txt with no query, it
        /// returns "a b.txt".
        /// </summary>
        private string getFileName(string url)
        {
            Uri myUri = new Uri(url);
            string name = "";
            if (!String.IsNullOrEmpty(myUri.Query))
            {
                name = System.Web.HttpUtility.ParseQueryString(myUri.Query)["filepath"]; ;
            }
            if (String.IsNullOrEmpty(name))
            {
                name = System.Web.HttpUtility.UrlDecode(myUri.Segments.Last());
            }
            if (String.IsNullOrEmpty(name))
            {
                // A 14-digit local timestamp running from the year down to the seconds.
                name = DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            return name;
        }


        /// <summary>
        /// Raises DownLoadStart, sets the busy flag, makes sure the target folder exists, and
        /// starts an asynchronous WebClient download; the completion handler later clears the flag
        /// and reports the outcome.
        /// </summary>
        private void download(string taskId, string url, string token, string filePath)
        {
            if (DownLoadStart != null)
            {
                DownLoadStart.Invoke();
            }
            isDownloadIng = true;
            var dir = System.IO.Path.GetDirectoryName(filePath);
            // CreateDirectory does nothing when the folder already exists.
            System.IO.Directory.CreateDirectory(dir);
            using (WebClient wc = new WebClient())
            {

                wc.DownloadProgressChanged += (s, e) =>
                {
                    // The page receives raw byte counts, while the host event receives an integer
                    // percentage.
                    progress(taskId, e.TotalBytesToReceive, e.BytesReceived);
                    if (DownLoadProgress != null)
                    {
                        // Example: 512 of 2048 bytes gives 0.25 × 100 = 25; the int cast truncates
                        // any fraction.
                        var progress = (int)(((float)e.BytesReceived / (float)e.TotalBytesToReceive) * 100);
                        DownLoadProgress.Invoke(progress);
                    }
                };
                wc.DownloadFileCompleted += (s, e) =>
                {
                    // The flag is cleared first, whatever the outcome.
                    isDownloadIng = false;
                    if (!e.Cancelled && e.Error == null)
                    {
                        complete(taskId, filePath);
                        downLoadFinish(true, filePath);
                    }
                    else
                    {

                        error(taskId, e.Error.Message);
                        // On failure or cancellation the partly written file is deleted, and the
                        // host is told of failure with an empty path.
                        System.IO.File.Delete(filePath);
                        downLoadFinish(false, "");
                    }
                };
                // Headers must be in place before DownloadFileAsync sends the request.
                wc.Headers.Add("token", token);
                wc.DownloadFileAsync(new System.Uri(url), filePath);
                // The page's start message goes out as soon as the asynchronous call returns, not
                // when the first bytes arrive.
                start(taskId, filePath);
            }

        }

        /// <summary>
        /// Always pushes 100 to the progress event before raising the end event, on success and on
        /// failure alike.
        /// </summary>
        private void downLoadFinish(Boolean isSuccess, String path)
        {
            if (DownLoadProgress != null)
            {
                DownLoadProgress.Invoke(100);
            }
            if (DownLoadEnd != null)
            {
                DownLoadEnd.Invoke(isSuccess, path);
            }

        }


        /// <summary>
        /// Builds kd.callbackStatusData('taskId','start','path'). JavaScriptStringEncode escapes
        /// quotes and backslashes so that each value stays inside its quoted string, and exceptions
        /// from running the script are swallowed.
        /// </summary>
        private void start(string taskId, string filePath)
        {
            var builder = new StringBuilder();
            builder.Append("kd").Append(".").Append("callbackStatusData").Append("(")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(taskId) + "'").Append(",")
                .Append("'start'").Append(",")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(filePath) + "'").Append(")");
            var result = builder.ToString();
            try
            {
                if (webBrowser != null)
                {
                    webBrowser.ExecuteScriptAsync(result);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The third argument is written as {total:...,current:...}, with both numbers placed
        /// directly in the script text.
        /// </summary>
        private void progress(string taskId, long total, long current)
        {
            // The numbers need no escaping, because a long converts only to digits and a minus
            // sign.
            var builder = new StringBuilder();
            builder.Append("kd").Append(".").Append("callbackStatusData").Append("(")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(taskId) + "'").Append(",")
                .Append("'progress'").Append(",")
                .Append("{total:" + total + ",current:" + current + "}").Append(")");
            var result = builder.ToString();
            try
            {
                if (webBrowser != null)
                {
                    webBrowser.ExecuteScriptAsync(result);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same call shape as start, with status 'complete' and the saved path as the third
        /// argument.
        /// </summary>
        private void complete(string taskId, string filePath)
        {
            var builder = new StringBuilder();
            builder.Append("kd").Append(".").Append("callbackStatusData").Append("(")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(taskId) + "'").Append(",")
                .Append("'complete'").Append(",")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(filePath) + "'").Append(")");
            var result = builder.ToString();
            try
            {
                if (webBrowser != null)
                {
                    webBrowser.ExecuteScriptAsync(result);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Status 'error' carries the exception message as the third argument.
        /// </summary>
        private void error(string taskId, string msg)
        {
            var builder = new StringBuilder();
            builder.Append("kd").Append(".").Append("callbackStatusData").Append("(")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(taskId) + "'").Append(",")
                .Append("'error'").Append(",")
                .Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(msg) + "'").Append(")");
            var result = builder.ToString();
            try
            {
                if (webBrowser != null)
                {
                    webBrowser.ExecuteScriptAsync(result);
                }
            }
            catch (Exception ex)
            {

            }
        }



        public override string HanderName()
        {
            return KDNativeHanderName.download;
        }

        /// <summary>
        /// Json.NET fills these public fields by name from a parameter shaped like {taskId, url,
        /// header:{token, filename}}.
        /// </summary>
        private class FileDownModel
        {

            public string taskId;
            public FileDownHeaderModel header;
            public string url;
        }

        private class FileDownHeaderModel
        {
            public string token;
            public string filename;
        }

    }
}
