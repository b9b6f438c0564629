/*
 * Starts the executable named by ProcessName from the AutoUpdate folder beside the program, unless
 * a process with that name is already running. AutoUpdate first asks GetPidByProcessName, where 0
 * means none found. It then starts a hidden cmd.exe in that folder and types the executable name
 * and exit into its input. The method returns without waiting for either process.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace RalteTec.Config
{
    public class UpdateConfig
    {
        public const string ProcessName = "RalteTec.Update";
        public const string UpdateFolderName = "AutoUpdate";
        public const string UpdateTempFolderName = "AutoUpdate_temp";

        public static int GetPidByProcessName(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            foreach (var process in processes)
            {
                // Returns the id of the first match and ignores any others. An empty array falls
                // through to 0.
                return process.Id;
            }
            return 0;
        }

        public static void AutoUpdate()
        {
            //若已存在
            if (GetPidByProcessName(ProcessName) != 0) return;
            // The folder is resolved from the running executable, so the AutoUpdate folder must
            // sit beside it.
            var updateFolderPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), UpdateFolderName);
            Process process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    WorkingDirectory = updateFolderPath
                }
            };
            process.Start();
            // The name is typed as a shell command, so cmd looks it up relative to
            // WorkingDirectory. The following exit ends the shell once that command returns.
            process.StandardInput.WriteLine(ProcessName + ".exe");
            process.StandardInput.WriteLine("exit");
        }
    }
}
