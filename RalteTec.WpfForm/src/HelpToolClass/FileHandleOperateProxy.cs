/*
 * Keeps .kdx files open while they are in use. Locking registers a read-only FileStream, shared
 * for reading only, with FileHandleManager, and unlocking asks the manager to drop the entry by
 * path. Other extensions are ignored, and the extension comparison is case-sensitive.
 */
using RalteTec.WpfForm.Logic;
using System.IO;

namespace RalteTec.WpfForm.HelpToolClass
{
    internal class FileHandleOperateProxy
    {
        public static void LockOpenedKdxFile(string fileFullPath)
        {
            if (Path.GetExtension(fileFullPath) == ".kdx")
            {
                FileHandleManager.GetInstance().AddNewOpendKdxFile(fileFullPath, new FileStream(fileFullPath, FileMode.Open,
                           FileAccess.Read, FileShare.Read));
            }
        }

        public static void UnLockOpenedKdxFile(string fileFullPath)
        {
            if (Path.GetExtension(fileFullPath) == ".kdx")
            {
                FileHandleManager.GetInstance().RemoveClosedKdxFile(fileFullPath);
            }
        }
    }
}
