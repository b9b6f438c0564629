/*
 * Collects build details for display. The Git hash and Git log, the build number and the build
 * date are read as text files from a "version" folder under the program root path. The app version
 * comes from the assembly that holds this class. ReadFromFile fills the properties in this order:
 * Git data, build data, version. ShortInfo and ShowVersionInfomation then format those values.
 * ReadFile returns an empty string when a file is missing or cannot be read, so a failed read
 * replaces the "未知" default with "".
 */
using RalteTec.WpfForm.PublicClass.KDLogger;
using System.Reflection;
using System;
using System.IO;
using System.Text;
using System.Windows;

namespace RalteTec.WpfForm.Config
{
    /// <summary>
    /// 发布日志生成信息
    /// </summary>
    public class DebugBuildConfig
    {
        public string GitHash { get; set; }
        /// <summary>
        /// The Git log is read together with the hash, but neither ShortInfo nor
        /// ShowVersionInfomation shows it; only the console trace prints it.
        /// </summary>
        public string GitLog { get; set; }
        public string BuildNumber { get; set; }
        public string BuildDateTime { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until ReadVersion runs.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Guards ReadFromFile, which reads only while this is false; ReadFile sets it to false
        /// when a file is missing or a read fails.
        /// </summary>
        private bool load { get; set; }

        /// <summary>
        /// Each file name is joined to this folder and then to the program root, for example
        /// root\version\build_number.txt.
        /// </summary>
        private string VERSION_PATH = "version";

        public DebugBuildConfig()
        {
            GitHash = GitLog = BuildDateTime = BuildNumber = "未知";
        }

        public void ReadFromFile()
        {
            if (!load)
            {
                ReadGitLog();
                ReadBuildInfo();
                ReadVersion();
            }
        }

        /// <summary>
        /// Before ReadFromFile, BuildNumber is still "未知" and AppVersion is null, so the result is
        /// "Alpha  Build:未知". After a read with no build_number.txt, BuildNumber is "", the Build
        /// part is dropped and only "Alpha " plus the version remains.
        /// </summary>
        public string ShortInfo()
        {
            StringBuilder info = new StringBuilder();
            info.Append("Alpha " + AppVersion);
            if (!string.IsNullOrEmpty(BuildNumber))
            {
                info.Append(" Build:" + BuildNumber);
            }
            return info.ToString();
        }

        public void ShowVersionInfomation()
        {
            // Reads first so the message box shows the file values instead of the constructor
            // defaults.
            ReadFromFile();
            StringBuilder sb = new StringBuilder();
            sb.Append($"构建版本:{BuildNumber}\n");
            sb.Append($"构建日期:{BuildDateTime}\n");
            sb.Append($"GIT版本:{GitHash}\n");
            sb.Append($"应用版本:{AppVersion}");

            MessageBox.Show(sb.ToString(), "Debug Info");
        }

        private void ReadBuildInfo()
        {
            string buildNumberPath = Path.Combine(VERSION_PATH, "build_number.txt");
            buildNumberPath = Path.Combine(RalteTec.Config.PathConfig.ProgramExecuteRootPath, buildNumberPath);
            BuildNumber = ReadFile(buildNumberPath);
            string buildDateTimePath = Path.Combine(VERSION_PATH, "build_datetime.txt");
            buildDateTimePath = Path.Combine(RalteTec.Config.PathConfig.ProgramExecuteRootPath, buildDateTimePath);
            BuildDateTime = ReadFile(buildDateTimePath);

            System.Console.WriteLine("ReadBuildInfo:" + BuildNumber);
        }
        private void ReadVersion()
        {
            // Version.ToString gives all four parts, such as 1.0.0.0. The version comes from the
            // assembly containing this class, not the entry assembly.
            AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            System.Console.WriteLine("ReadVersion:" + AppVersion);
        }
        private void ReadGitLog()
        {
            string gitHashPath = Path.Combine(VERSION_PATH, "git_hash.txt");
            gitHashPath = Path.Combine(RalteTec.Config.PathConfig.ProgramExecuteRootPath, gitHashPath);
            GitHash = ReadFile(gitHashPath);
            string gitlogPath = Path.Combine(VERSION_PATH, "git_log.txt");
            gitlogPath = Path.Combine(RalteTec.Config.PathConfig.ProgramExecuteRootPath, gitlogPath);
            GitLog = ReadFile(gitlogPath);

            System.Console.WriteLine("ReadGitLog:" + GitHash + "\n" + GitLog);
        }

        private string ReadFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    // Encoding.Default depends on the runtime: the system ANSI code page on .NET
                    // Framework, UTF-8 on .NET Core. ReadToEnd keeps any trailing newline, so a
                    // value can end with a line break.
                    using (StreamReader sr = new StreamReader(path, Encoding.Default))
                    {
                        return sr.ReadToEnd();
                    }
                }
                else
                {
                    load = false;
                    return "";
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the caller gets "" in place of the file content.
                load = false;
                RalteTecLogger.Error(ex);
                return "";
            }
        }
    }
}
