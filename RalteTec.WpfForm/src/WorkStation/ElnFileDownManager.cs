/*
 * Downloads queued files one at a time into a fresh cache folder, packs the ones that succeeded
 * into a single zip file, and reports progress and outcome through events. Callers enqueue with
 * addTask and then call startDownZip. Each download's completion handler calls next, which starts
 * the following download, so the queue drains in sequence. When the queue is empty, the code zips
 * on a KDThread if any file arrived, and finish deletes the cache folder and raises DownLoadEnd.
 * The static isDownloadIng flag is shared by all instances.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace RalteTec.WpfForm.WorkStation
{
    public class ElnFileDownManager
    {

        public static bool isDownloadIng = false;
        /*
         * 下载任务队列
         */
        private Queue<KeyValuePair<string, string>> tasks = new Queue<KeyValuePair<string, string>>();
        /*
         * 文件下载的缓存路径
         */
        private string CacheRootPath = "";
        /*
         * 下载完成后，文件压缩的路径
         */
        private string ZipPath = "";

        /// <summary>
        /// Sent as the "token" request header on every download.
        /// </summary>
        private string token = "";
        /*
         * 需要下载的文件数量
         */
        private int count = 0;
        /*
         * 已经下载完成的文件数量
         */
        private int finishCount = 0;

        /*
         * 下载进度回调
         * 由于不知道文件什么时候下载完成，主要是用于UI刷新的
         */
        public event DownLoadProgressHandler DownLoadProgress;
        /*
         * 文件开始下载回调
         */
        public event DownLoadStartHandler DownLoadStart;
        /*
         * 下载并压缩完成回调，成功时带压缩包路径，失败带null
         */
        public event DownLoadEndHandler DownLoadEnd;

        public delegate void DownLoadStartHandler();

        public delegate void DownLoadEndHandler(bool isScucess, string path);

        public delegate void DownLoadProgressHandler(int progress);

        /// <summary>
        /// Only queues the task; nothing runs until startDownZip. fileNmae may contain subfolders,
        /// which are created under the cache folder.
        /// </summary>
        public void addTask(string url, string fileNmae)
        {
            tasks.Enqueue(new KeyValuePair<string, string>(url, fileNmae));
        }

        /*
         * 开始下载任务
         */
        public void startDownZip(string RootPath, string token)
        {
            // Counters reset on each start but the queue does not, so tasks added earlier stay
            // pending. An empty RootPath does nothing and raises no event.
            count = 0;
            finishCount = 0;
            this.token = token;
            if (!string.IsNullOrEmpty(RootPath))
            {
                // RootPath is the path of the zip file to write, not a folder.
                ZipPath = RootPath;
                // The cache folder is named by the local time in milliseconds since 1970, so each
                // run gets its own folder under TempDataDownPath.
                DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                long time = (long)(DateTime.Now - localTime).TotalMilliseconds;
                CacheRootPath = System.IO.Path.Combine(RalteTec.Config.PathConfig.TempDataDownPath, time.ToString());
                Directory.CreateDirectory(CacheRootPath);
                count = tasks.Count;
                // With no tasks, the empty cache folder is deleted and DownLoadEnd reports
                // failure; DownLoadStart is not raised.
                if (tasks.Count == 0)
                {
                    finish(false, ZipPath);
                    return;
                }
                if (DownLoadStart != null)
                {
                    DownLoadStart();
                }
                isDownloadIng = true;
                next();
            }
        }


        private void download(string url, string fileName)
        {

            string finalPath = System.IO.Path.Combine(CacheRootPath, fileName);
            // A fileName that resolves outside the cache folder, such as "..\\x.txt" or an
            // absolute path, is skipped and never counts as finished.
            if (!IsUnderCacheRoot(finalPath))
            {
                next();
                return;
            }
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(finalPath));
            using (WebClient client = new WebClient())
            {

                client.DownloadProgressChanged += (s, e) =>
                {
                    //计算当前文件的总占比
                    int eachAve = 100 / count;
                    // Each file gets an integer share of 100. With 3 files eachAve is 33, so the
                    // second file at 50% reports 33 + (int)(50 * 0.33) = 49. With over 100 files
                    // the share is 0 and progress stays 0 until finish.
                    float per = eachAve / 100f;
                    int progress = eachAve * finishCount + (int)(e.ProgressPercentage * per);
                    // Capped at 95 so that only finish, after zipping, reports 100.
                    if (progress > 95)
                    {
                        progress = 95;
                    }
                    if (DownLoadProgress != null)
                    {
                        DownLoadProgress(progress);
                    }
                };
                client.DownloadFileCompleted += (s, e) =>
                {
                    // A failed or cancelled download still advances the queue but does not raise
                    // finishCount.
                    if (!e.Cancelled && e.Error == null)
                    {
                        //文件下载成功
                        finishCount++;
                    }
                    next();
                };
                client.Headers.Add("token", token);
                client.DownloadFileAsync(new Uri(url), finalPath);
            }
        }

        private bool IsUnderCacheRoot(string path)
        {
            string root = Path.GetFullPath(CacheRootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private void next()
        {
            if (tasks.Count > 0)
            {
                // A task is dequeued before it is downloaded, so a skipped or failed task is not
                // retried.
                KeyValuePair<string, string> keyValue = tasks.Dequeue();
                download(keyValue.Key, keyValue.Value);
            }
            else
            {
                // Zipping runs on a separate KDThread; an exception from zip reports failure,
                // otherwise success with ZipPath. If no file arrived, no zip is written.
                if (finishCount > 0)
                {
                    new RalteTec.Common.KDThread(() =>
                    {
                        try
                        {
                            zip();
                        }
                        catch (Exception)
                        {
                            finish(false, ZipPath);
                            return;
                        }
                        finish(true, ZipPath);
                    }, "zip", true).Start(); ;
                }
                else
                {
                    finish(false, ZipPath);
                }
            }
        }

        private void finish(bool isSuccess, string path)
        {
            // Deletes the cache folder and its contents, so this must run only after zip has read
            // the files.
            Directory.Delete(CacheRootPath, true);
            isDownloadIng = false;
            if (DownLoadProgress != null)
            {
                DownLoadProgress(100);
            }

            if (DownLoadEnd != null)
            {
                DownLoadEnd(isSuccess, path);
            }
        }


        private void zip()
        {
            // Level 1 favours speed over compression. The stream is finished and closed only after
            // every entry has been written.
            ZipOutputStream outstream = new ZipOutputStream(File.Create(ZipPath));
            outstream.SetLevel(1);
            ZipCompress(CacheRootPath, outstream, ZipPath);
            if (outstream != null)
            {
                outstream.Finish();
                outstream.Close();
            }
        }


        private void ZipCompress(string strFile, ZipOutputStream outstream, string staticFile)
        {
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
            {
                strFile += Path.DirectorySeparatorChar;
            }
            DirectoryInfo dirs = new DirectoryInfo(strFile);
            if (dirs.Exists)
            {
                ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
                // Subfolders recurse into the same output stream; empty folders add no entry.
                string[] filePaths = Directory.GetFileSystemEntries(strFile);
                foreach (string file in filePaths)//判断路径下是否还存在目录，存在接着递归压缩，不存在直接压缩至zip包中
                {
                    if (Directory.Exists(file))
                    {
                        ZipCompress(file, outstream, staticFile);
                    }
                    else//否则直接压缩文件
                    {
                        //打开压缩文件
                        FileStream fileStream = File.OpenRead(file);
                        byte[] buffer = new byte[fileStream.Length];
                        fileStream.Read(buffer, 0, buffer.Length);
                        // Strips the cache folder prefix, so "<cache>\\sub\\a.txt" becomes the
                        // entry "sub\\a.txt". The whole file is held in memory.
                        string tempFile = file.Replace(CacheRootPath + "\\", "");
                        ZipEntry entry = new ZipEntry(tempFile);
                        entry.DateTime = DateTime.Now;
                        entry.Size = fileStream.Length;
                        fileStream.Close();
                        crc.Reset();
                        crc.Update(buffer);
                        // Size and CRC are set from the buffered bytes before PutNextEntry writes
                        // the entry header.
                        entry.Crc = crc.Value;
                        outstream.PutNextEntry(entry);
                        outstream.Write(buffer, 0, buffer.Length);
                    }
                }
            }
        }
    }
}
