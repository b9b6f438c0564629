/*
 * Gives the assembly version as text and saves or reads a UUID string as the entire content of the
 * file at PathConfig.ConfigPath.
 */
using RalteTec.Common;
using RalteTec.Config;
using System.Reflection;

namespace RalteTec.WpfForm.http
{
    public class APPUtils
    {
        public static string GetAppVersion()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return string.Join(".", version.Major.ToString(), version.Minor.ToString(), version.Build.ToString());
        }

        public static void SaveUUID(string uuid)
        {
            TextFileHelper.WriteFile(PathConfig.ConfigPath,uuid);
        }

        public static string GetUUID()
        {
            return TextFileHelper.ReadFile(PathConfig.ConfigPath);
        }
    }
}
