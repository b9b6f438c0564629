/*
 * Event argument types for backup handlers. One carries the new backup state and the other carries
 * the number of files finished so far.
 */
using System;

namespace RalteTec.WpfForm.EventHandlers
{
    public class BackupStateChangeEventArgs : EventArgs
    {
        public BackupState BackupState { get; set; }

        public BackupStateChangeEventArgs(BackupState backupState)
        {
            BackupState = backupState;
        }
    }
    public class BackupProgressChangeEventArgs : EventArgs
    {
        public int BackupFinishFileCount { get; set; }

        public BackupProgressChangeEventArgs(int finishFileCount)
        {
            BackupFinishFileCount = finishFileCount;
        }
    }
}
