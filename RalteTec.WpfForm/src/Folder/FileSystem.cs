/*
 * Watches folders for files ending in .cdx, .kdx, .king or .mol and turns each create, change or
 * delete event into a TaskQueue entry in a shared, locked list; rename events go straight to
 * LocalFileDBImpl.Update instead. A background thread started by StartQueueThread_List takes
 * entries one at a time and has a new Folder refresh the folder's information and then the file's
 * pictures. Watchers are kept in a static list so NotWatcher can unhook and dispose them by path.
 * A second queue, fed by EnTaskQueue and drained by StartQueueThread, follows the same refresh
 * path with fixed pauses.
 */
using RalteTec.Common;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace RalteTec.WpfForm.Folder
{
    /// <summary>
    /// 文件系统处理类
    /// </summary>
    public class FileSystem
    {
        /// <summary>
        /// Work for StartQueueThread, filled only by EnTaskQueue; unlike listQueue it is read and
        /// written without a lock.
        /// </summary>
        private static readonly Queue<TaskQueue> taskQueues = new Queue<TaskQueue>();
        /// <summary>
        /// Pending work for StartQueueThread_List; an entry stays here until its processing starts,
        /// so duplicates of a file still waiting are dropped.
        /// </summary>
        private static readonly List<TaskQueue> listQueue = new List<TaskQueue>();
        /// <summary>
        /// Watchers made by WatcherStrat, kept so NotWatcherStrat can find them by their Path
        /// string.
        /// </summary>
        private static readonly List<FileSystemWatcher> list = new List<FileSystemWatcher>();

        #region 入队
        public static void EnTaskQueue(TaskQueue queue)
        {
            // TaskQueue does not override Equals, so Contains rejects only the same instance; a
            // new object with equal FileName and FolderPath is still enqueued.
            if (taskQueues.Contains(queue))
                return;
            taskQueues.Enqueue(queue);

            // Prints the queue length after each enqueue.
            Console.WriteLine(taskQueues.Count);
        }

        public static void EnTaskQueueList(TaskQueue queue)
        {
            lock (listQueue)
            {
                // The lock is needed because watcher events arrive on other threads while the
                // worker removes entries; a match on both FileName and FolderPath drops the new
                // entry, so repeated events for one waiting file collapse into one.
                if (listQueue.FirstOrDefault(p => p.FileName == queue.FileName && p.FolderPath == queue.FolderPath) != null)
                    return;
                listQueue.Add(queue);
            }
        }
        #endregion

        #region 线程操作队列
        /// <summary>
        /// 线程操作入队队列数据
        /// </summary>
        public static void StartQueueThread()
        {
            KDThread thread = new KDThread(() =>
            {
                while (true)
                {
                    if (taskQueues.Count == 0)
                        Thread.Sleep(10000);
                    else
                    {
                        // Even with work waiting, each entry is preceded by a 10-second sleep, so
                        // this queue drains at most about one entry every 10 seconds.
                        Thread.Sleep(10000);
                        Folder folderSystem = new Folder();
                        var queue = taskQueues.Dequeue();
                        // Folder data is refreshed first, then after 100 ms the pictures for the
                        // single file named in the entry.
                        folderSystem.UpdateFolderAndFileBasicInfomation(queue.FolderPath);
                        Thread.Sleep(100);
                        folderSystem.UpdatePicAndSmiles(queue.FolderPath, queue.FileName);

                    }
                }
            }, "TaskQueue", true);
            thread.Start();
        }

        /// <summary>
        /// 线程操作入队数据
        /// </summary>
        public static void StartQueueThread_List()
        {
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    // Count is read outside the lock; an empty list means a 10-second sleep before
                    // the next check.
                    if (listQueue.Count == 0)
                        Thread.Sleep(10000);
                    else
                    {
                        TaskQueue queue = null;
                        try
                        {
                            Folder folderSystem = new Folder();
                            // The first entry is taken off the list before processing, so a new
                            // event for the same file that arrives meanwhile is queued again.
                            lock (listQueue)
                            {
                                queue = listQueue.FirstOrDefault(p => true);
                                listQueue.Remove(queue);
                            }
                            // Unlike StartQueueThread, there is no pause between the two updates
                            // or between entries while work remains.
                            folderSystem.UpdateFolderAndFileBasicInfomation(queue.FolderPath);
                            folderSystem.UpdatePicAndSmiles(queue.FolderPath, queue.FileName);
                        }
                        catch (System.Exception ex)
                        {
                            KDLogger.Error("FileSystem", "StartQueueThread_List", ex);
                            // A failed entry goes to the back of the list and is retried later.
                            if (queue != null)
                                EnTaskQueueList(queue);
                            Thread.Sleep(10000);
                        }
                    }
                }
            });
            // The worker runs in a single-threaded apartment, and as a background thread it does
            // not keep the process alive at exit.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
        #endregion


        #region 监视文件夹下文件/文件夹变化
        /// <summary>
        /// 监视文件夹下文件变化
        /// </summary>
        /// <param name="path"></param>
        public void Watcher(string path)
        {
            // An empty filter makes the watcher report every file; the extension test happens in
            // the handlers.
            WatcherStrat(path, "");
        }
        /// <summary>
        /// 停止监视
        /// </summary>
        /// <param name="path"></param>
        public void NotWatcher(string path)
        {
            NotWatcherStrat(path);
        }
        /// <summary>
        /// 停止监视
        /// </summary>
        /// <param name="path"></param>
        private static void NotWatcherStrat(string path)
        {
            // Every watcher whose Path equals the given string exactly is stopped and disposed; a
            // path differing only by a trailing separator or letter case is not matched.
            foreach (var FileSystemWatcher in list)
            {
                if (FileSystemWatcher.Path == path)
                {
                    // A newly created delegate still removes the earlier subscription because
                    // delegates compare equal by target and method.
                    FileSystemWatcher.Changed -= new FileSystemEventHandler(OnProcess);
                    FileSystemWatcher.Created -= new FileSystemEventHandler(OnProcess);
                    FileSystemWatcher.Deleted -= new FileSystemEventHandler(OnProcess);
                    FileSystemWatcher.Renamed -= new RenamedEventHandler(OnRenamed);
                    FileSystemWatcher.EnableRaisingEvents = false;
                    FileSystemWatcher.Dispose();
                }
            }
            // The disposed watchers are dropped from the list after the loop, since removing them
            // while enumerating would throw.
            list.RemoveAll(p => p.Path == path);

        }

        /// <summary>
        /// 监视文件
        /// </summary>
        /// <param name="path">监视目录</param>
        /// <param name="filter">过滤条件</param>
        private static void WatcherStrat(string path, string filter)
        {
            //实例化监视对象  
            FileSystemWatcher fileSystemWatcher = new FileSystemWatcher
            {
                Path = path,//监视目录  
                IncludeSubdirectories = false,
                InternalBufferSize = 64 * 1024, //设置监听缓冲  
                Filter = filter,
                NotifyFilter = NotifyFilters.FileName
                           | NotifyFilters.Size
                           | NotifyFilters.LastWrite
                           | NotifyFilters.CreationTime
            };
            //注册事件委托  
            fileSystemWatcher.Changed += new FileSystemEventHandler(OnProcess);
            // Created, Changed and Deleted share OnProcess, which dispatches on ChangeType;
            // renames use their own handler because they carry the old name.
            fileSystemWatcher.Created += new FileSystemEventHandler(OnProcess);
            fileSystemWatcher.Deleted += new FileSystemEventHandler(OnProcess);
            fileSystemWatcher.Renamed += new RenamedEventHandler(OnRenamed);

            // Events start arriving once this is set; with IncludeSubdirectories off, only direct
            // children of path are reported.
            fileSystemWatcher.EnableRaisingEvents = true;
            list.Add(fileSystemWatcher);

        }

        /// <summary>
        /// Watcher events are raised on thread-pool threads, so the sleeps in the handlers below
        /// block only that thread.
        /// </summary>
        private static void OnProcess(object source, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Created)
            {
                OnCreated(source, e);
            }
            else if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                OnChanged(source, e);
            }
            else if (e.ChangeType == WatcherChangeTypes.Deleted)
            {
                OnDeleted(source, e);
            }
        }

        /// <summary>
        /// 文件新建处理
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private static void OnCreated(object source, FileSystemEventArgs e)
        {
            try
            {
                // ToLower makes the test case-insensitive, so "A.CDX" passes while "a.txt" is
                // ignored.
                if (Path.GetExtension(e.FullPath).ToLower() == ".cdx" || Path.GetExtension(e.FullPath).ToLower() == ".kdx" || Path.GetExtension(e.FullPath).ToLower() == ".king" || Path.GetExtension(e.FullPath).ToLower() == ".mol")
                {
                    // Waits 300 ms before queueing the file.
                    Thread.Sleep(300);
                    // DirectoryInfo is built on the file's own path only to read its parent; for
                    // "C:\data\a.mol" FolderPath becomes "C:\data".
                    DirectoryInfo directoryInfo = new DirectoryInfo(e.FullPath);
                    // Because subdirectories are not watched, e.Name is just the file name.
                    EnTaskQueueList(new TaskQueue() { FileName = e.Name, FolderPath = directoryInfo.Parent.FullName });
                }
            }
            catch (Exception ex)
            {
                KDLogger.RalteTecLogger.Error(ex.StackTrace, "检测指定目录下，新建文件操作");
            }
        }

        private static void OnChanged(object source, FileSystemEventArgs e)
        {
            try
            {
                if (Path.GetExtension(e.FullPath).ToLower() == ".cdx" || Path.GetExtension(e.FullPath).ToLower() == ".kdx" || Path.GetExtension(e.FullPath).ToLower() == ".king" || Path.GetExtension(e.FullPath).ToLower() == ".mol")
                {
                    Thread.Sleep(300);
                    DirectoryInfo directoryInfo = new DirectoryInfo(e.FullPath);
                    // One save can raise several Changed events; the duplicate check in
                    // EnTaskQueueList keeps one entry while it still waits.
                    EnTaskQueueList(new TaskQueue() { FileName = e.Name, FolderPath = directoryInfo.Parent.FullName });
                }
            }
            catch (Exception ex)
            {
                KDLogger.RalteTecLogger.Error(ex.StackTrace, "检测指定目录下，新建文件操作");
            }
        }

        /// <summary>
        /// 删除文件检测
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private static void OnDeleted(object source, FileSystemEventArgs e)
        {
            // If a file exists again at the same path, the delete event is ignored and nothing is
            // queued.
            if (File.Exists(e.FullPath))
            {
                return;
            }
            try
            {
                if (Path.GetExtension(e.FullPath).ToLower() == ".cdx" || Path.GetExtension(e.FullPath).ToLower() == ".kdx" || Path.GetExtension(e.FullPath).ToLower() == ".king" || Path.GetExtension(e.FullPath).ToLower() == ".mol")
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(e.FullPath);
                    EnTaskQueueList(new TaskQueue() { FileName = e.Name, FolderPath = directoryInfo.Parent.FullName });
                }
            }
            catch (Exception ex)
            {
                KDLogger.RalteTecLogger.Error(ex.StackTrace, "检测指定目录下，新建文件操作");
            }
        }


        /// <summary>
        /// 文件重命名监测处理
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private static void OnRenamed(object source, RenamedEventArgs e)
        {
            try
            {
                // The 400 ms pause happens for every rename, before the extension is checked.
                Thread.Sleep(400);
                // Only the new name's extension is tested: renaming x.txt to x.mol is handled,
                // renaming x.mol to x.txt is not.
                if (Path.GetExtension(e.FullPath).ToLower() == ".cdx" || Path.GetExtension(e.FullPath).ToLower() == ".kdx" || Path.GetExtension(e.FullPath).ToLower() == ".king" || Path.GetExtension(e.FullPath).ToLower() == ".mol")
                {
                    // Drops the leading dot and keeps the case on disk, so ".MOL" gives "MOL".
                    string filetype = Path.GetExtension(e.FullPath).Remove(0, 1);

                    LocalFileDBImpl localFileDB = new LocalFileDBImpl();

                    LocalFileModel localFileModel = new LocalFileModel();
                    localFileModel.FileName = e.Name;
                    localFileModel.FileType = filetype;
                    localFileModel.FileModifyDatetime = DateTime.Now;

                    FileInfo fileinfo = new FileInfo(e.FullPath);
                    // The identity code is the file's creation time turned into milliseconds by
                    // GetTimeStamp.
                    localFileModel.IdentityCode = GetTimeStamp(fileinfo.CreationTime);

                    string FolderPath = e.FullPath;
                    // Cuts "\" plus the new name out of the full path, so "C:\data\b.mol" gives
                    // "C:\data"; Replace removes every occurrence, not only the last.
                    FolderPath = FolderPath.Replace("\\" + e.Name, "");
                    // The old name and folder are passed alongside the model carrying the new
                    // name.
                    localFileDB.Update(localFileModel, e.OldName, FolderPath);
                }
            }
            catch (Exception ex)
            {
                KDLogger.RalteTecLogger.Error(ex.StackTrace, "检测指定目录下，重命名文件操作");
            }
        }

        #endregion

        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets the hash be read while another process still has the
                // file open for writing.
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();
                file.Dispose();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 becomes a
                    // 32-character string.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch
            {
                // Any failure, such as a missing or locked file, yields "0" instead of a hash.
                return "0";
            }
        }

        public static string GetFileSize(string path)
        {
            string size;
            try
            {
                var fs = new FileInfo(path);
                // Size in bytes as decimal text, such as "2048"; a missing file makes Length
                // throw, which gives "-".
                size = fs.Length.ToString();
            }
            catch
            {
                size = "-";
            }
            return size;
        }

        public static string GetTimeStamp(DateTime dateTime)
        {
            // The value is converted to local time, subtracted from DateTime1970 and the
            // milliseconds rounded to a whole number, so the result depends on the machine's time
            // zone.
            return Convert.ToInt64((dateTime.ToLocalTime() - RalteTec.WpfForm.Config.GlobalStaticMembers.DateTime1970).TotalMilliseconds).ToString();
        }
    }

    /// <summary>
    /// No Equals override: EnTaskQueue compares instances, while EnTaskQueueList compares FileName
    /// and FolderPath.
    /// </summary>
    public class TaskQueue
    {
        public string FileName { get; set; }

        public string FolderPath { get; set; }
    }
}
