/*
 * Handles the page's bundle-download request. The JSON param is parsed into a header (token and
 * file name) and a list of url/path entries. The user picks a .zip target in a save dialog, each
 * url is queued on an ElnFileDownManager under a relative entry path, and startDownZip runs the
 * queue with the header token. The static ElnFileDownManager.isDownloadIng flag turns away new
 * requests while one is running, and it is cleared here if parsing or queuing throws. Start,
 * progress and end events go straight to the delegates passed to the constructor.
 */
using RalteTec.WpfForm.UserControls;
using RalteTec.WpfForm.WorkStation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class FileDownHander : CallBackBaseHander
    {
        private BrowserTabView browserTabView;//文件下载，保存先要选择文件存储路径，先需要保存的界面的handle,因此需要传入browserView
        /// <summary>
        /// There is one manager per handler, and its three events are wired once in the
        /// constructor, so every download from this handler reports to the same delegates.
        /// </summary>
        private ElnFileDownManager fileDownManager;
        public FileDownHander(
            BrowserTabView browserTabView,ElnFileDownManager.DownLoadStartHandler DownLoadStart,
            ElnFileDownManager.DownLoadProgressHandler DownLoadProgress,
            ElnFileDownManager.DownLoadEndHandler DownLoadEnd)
        {
            this.browserTabView = browserTabView;
            fileDownManager = new ElnFileDownManager();
            fileDownManager.DownLoadEnd += DownLoadEnd;
            fileDownManager.DownLoadProgress += DownLoadProgress;
            fileDownManager.DownLoadStart += DownLoadStart;
        }
        public override void action(string param)
        {
            try
            {
                // The flag is static, so a download started through any instance makes this
                // request return without a reply.
                if (ElnFileDownManager.isDownloadIng)
                    return;
                FileDownHander.FileDownModel downModel = (FileDownHander.FileDownModel)JsonConvert.DeserializeObject(param, typeof(FileDownHander.FileDownModel));
                // Nothing happens unless a header is present and urls has at least one entry; a
                // missing urls list throws inside the try and ends in the catch below.
                if (downModel != null && downModel.header != null && downModel.urls.Count > 0 && browserTabView != null)
                {
                    // SaveFileDialog must be shown on the tab view's UI thread, so the dialog and
                    // all queuing run inside its Dispatcher.Invoke, which blocks the caller until
                    // the user answers.
                    browserTabView.Dispatcher.Invoke(() =>
                    {

                        System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
                        dialog.Filter = "*.zip|*.zip";
                        dialog.FilterIndex = 0;
                        dialog.RestoreDirectory = true;
                        String fileName = downModel.header.filename;
                        if (String.IsNullOrEmpty(fileName))
                            fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
                        dialog.FileName = fileName;
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            string zipPath = dialog.FileName.ToString();
                            // Entries with an empty url are skipped, and the rest are queued in
                            // list order.
                            foreach (FileDownHander.FileModel file in downModel.urls)
                            {
                                if (!String.IsNullOrEmpty(file.url))
                                {
                                    String fileUrlPath = "";
                                    if (!String.IsNullOrEmpty(file.path))
                                        fileUrlPath = Path.Combine(file.path, FileDownHander.getFileName(file.url));
                                    else
                                        fileUrlPath = FileDownHander.getFileName(file.url);
                                    // The entry name inside the zip is reduced to a plain relative
                                    // path under the archive root.
                                    fileUrlPath = ToRelativeEntryPath(fileUrlPath);
                                    fileDownManager.addTask(file.url, fileUrlPath);
                                }
                            }
                            // The zip path and header token are handed over only after every task
                            // is queued; a cancelled dialog queues nothing and starts nothing.
                            fileDownManager.startDownZip(zipPath, downModel.header.token);
                        }
                    });

                }
            }
            
            catch(Exception ex)
            {
                // A failure in parsing, in the dialog or in queuing clears the static flag, so the
                // check at the top does not turn away later requests.
                ElnFileDownManager.isDownloadIng = false;
            }
            
        }

        public override string backAction(string param)
        {
            // Returns null because this handler has no synchronous reply.
            return null;
        }

        public override string HanderName()
        {
            return JsHanderName.HANDER_BUNDLEDOWNLOAD;
        }
        //用于下载[{ url: url, path: path }]
        public class FileModel
        {
            /// <summary>
            /// url is the source of the file; path is an optional folder for that file inside the
            /// zip.
            /// </summary>
            public string url;
            public string path;
        } 
        private class FileDownModel
        {            
            public FileDownHander.FileDownHeaderModel header;
            public List<FileDownHander.FileModel> urls;
        }
        private class FileDownHeaderModel
        {
            public string token;
            public string filename;
        }

        //压缩包内的相对路径：去掉根、盘符以及 "." 和 ".." 段
        private static string ToRelativeEntryPath(string path)
        {
            // Drops empty segments, '.', '..' and any segment containing ':', such as a drive.
            // Example: 'C:\a\..\b\x.png' splits into C:, a, .., b and x.png, and the result is
            // 'a\b\x.png'.
            string[] parts = (path ?? "").Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p != "." && p != ".." && p.IndexOf(':') < 0)
                .ToArray();
            // When nothing is left, as for '..\..', a 32-hex-digit GUID without hyphens becomes
            // the entry name.
            if (parts.Length == 0)
                return Guid.NewGuid().ToString("N");
            return Path.Combine(parts);
        }

        public static String getFileName(string url)
        {
            // new Uri throws on a relative or malformed url; inside action, that ends in the catch
            // and abandons the whole request.
            System.Uri uri = new Uri(url);
            string path = "";

            //文件路径
            if (!String.IsNullOrEmpty(uri.Query))
            {
                // A filepath query parameter takes precedence and comes back decoded, e.g.
                // '?filepath=docs%2Fa.pdf' yields 'docs/a.pdf'.
                var query = HttpUtility.ParseQueryString(uri.Query);
                path = query["filepath"];
            }
            //文件名
            if (String.IsNullOrEmpty(path))
                path = HttpUtility.UrlDecode(uri.Segments.Last());
            // This is reached only when both the query value and the last segment are empty; a
            // random GUID string then names the file.
            if (String.IsNullOrEmpty(path))
                path = Guid.NewGuid().ToString("N");

            return path;
        }
    }
}
