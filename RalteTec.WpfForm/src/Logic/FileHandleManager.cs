using System.Collections.Generic;
using System.IO;

namespace RalteTec.WpfForm.Logic
{
    /// <summary>
    /// 保存已打开的kdx文件的句柄，关闭文件时释放
    /// </summary>
    public class FileHandleManager
    {
        /// <summary>
        /// Single shared instance, so every window records and releases its kdx handles in the same
        /// dictionary.
        /// </summary>
        private static readonly FileHandleManager instance = new FileHandleManager();

        private readonly Dictionary<string, FileStream> openedFiles = new Dictionary<string, FileStream>();

        public static FileHandleManager GetInstance()
        {
            return instance;
        }

        public void AddNewOpendKdxFile(string fileFullPath, FileStream stream)
        {
            lock (openedFiles)
            {
                // Monitor locks are re-entrant, so this nested call takes the same lock again. Any
                // handle already held for this path is disposed before it is replaced.
                RemoveClosedKdxFile(fileFullPath);
                openedFiles[fileFullPath] = stream;
            }
        }

        public void RemoveClosedKdxFile(string fileFullPath)
        {
            lock (openedFiles)
            {
                // An unknown path does nothing.
                if (openedFiles.TryGetValue(fileFullPath, out FileStream stream))
                {
                    stream.Dispose();
                    openedFiles.Remove(fileFullPath);
                }
            }
        }
    }
}
