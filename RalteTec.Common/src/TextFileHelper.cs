using System;
using System.IO;

namespace RalteTec.Common
{
    /// <summary>
    /// Text file helper.
    /// </summary>
    public class TextFileHelper
    {
        /// <summary>
        /// Writes the file.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="content">Content.</param>
        public static void WriteFile(string filePath, string content)
        {
            // Failures are swallowed, so callers get no sign that the write did not happen.
            try
            {
                File.WriteAllText(filePath, content);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filePath">File path.</param>
        public static string ReadFile(string filePath)
        {
            // A missing file reads as "", the same as an empty file.
            if (File.Exists(filePath))
            {
                return File.ReadAllText(filePath);
            }
            return "";
        }
    }
}
