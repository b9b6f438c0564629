/*
 * Reports drive free space, total folder size and a count of matching files. Both size methods
 * share one formatting rule. They pick the largest unit of GB, MB, KB or B that the byte count
 * reaches and divide with integer truncation, so 1,536 bytes reads "1KB". Only files directly
 * inside the folder are read; subfolders are not visited.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalteTec.Common
{
    public class DiskHelper
    {
        /// <summary>
        /// Gets the hard disk free space.
        /// </summary>
        /// <returns>The hard disk free space.</returns>
        /// <param name="str_HardDiskName">盘符.</param>
        public static string GetHardDiskFreeSpace(string str_HardDiskName)
        {
            // Keeps only the text before the first colon and then adds ":\\". So "c", "C:" and
            // "C:\\data" all match the drive named "C:\\", compared case-insensitively.
            str_HardDiskName = Regex.Split(str_HardDiskName, ":")[0];
            var freeSpace = 0L;
            DriveInfo[] drives = DriveInfo.GetDrives();
            str_HardDiskName += ":\\";
            foreach (DriveInfo drive in drives)
            {
                if (drive.Name.ToLower() == str_HardDiskName.ToLower())
                {
                    if (drive.TotalFreeSpace >= 1024 * 1024 * 1024)
                    {
                        freeSpace = drive.TotalFreeSpace / (1024 * 1024 * 1024);
                        return freeSpace.ToString() + "GB";
                    }
                    else if (drive.TotalFreeSpace >= 1024 * 1024)
                    {
                        freeSpace = drive.TotalFreeSpace / (1024 * 1024);
                        return freeSpace.ToString() + "MB";
                    }
                    else if (drive.TotalFreeSpace >= 1024)
                    {
                        freeSpace = drive.TotalFreeSpace / (1024);
                        return freeSpace.ToString() + "KB";
                    }
                    else
                    {
                        freeSpace = drive.TotalFreeSpace;
                        return freeSpace.ToString() + "B";
                    }
                }
            }
            // When no drive has that name the result is "0KB", while a matching drive with no free
            // bytes gives "0B".
            return "0KB";
        }

        /// <summary>
        /// Gets the folder used space.
        /// </summary>
        /// <returns>The folder used space.</returns>
        /// <param name="folderPath">Folder path.</param>
        public static string GetFolderUsedSpace(string folderPath)
        {
            long folderlength = 0;
            string[] filePath = Directory.GetFiles(folderPath);
            foreach (var tmp in filePath)
            {
                // Sizes are summed as long values, so folders larger than 2 GB still total
                // correctly before formatting.
                folderlength = folderlength + new FileInfo(tmp).Length;
            }
            var usedSpace = 0L;
            if (folderlength >= 1024 * 1024 * 1024)
            {
                usedSpace = folderlength / (1024 * 1024 * 1024);
                return usedSpace.ToString() + "GB";
            }
            else if (folderlength >= 1024 * 1024)
            {
                usedSpace = folderlength / (1024 * 1024);
                return usedSpace.ToString() + "MB";
            }
            else if (folderlength >= 1024)
            {
                usedSpace = folderlength / (1024);
                return usedSpace.ToString() + "KB";
            }
            else
            {
                usedSpace = folderlength;
                return usedSpace.ToString() + "B";
            }
        }

        /// <summary>
        /// Gets the folder file count.
        /// </summary>
        /// <returns>The folder file count.</returns>
        /// <param name="folderPath">Folder path.</param>
        public static int GetFolderFileCount(string folderPath)
        {
            // ".king" is matched anywhere in the full path, not only as the extension. A directory
            // whose own path contains it therefore counts every file inside.
            return (Directory.GetFiles(folderPath).Where(s => s.Contains(".king"))).ToArray().Length;
        }
    }
}
