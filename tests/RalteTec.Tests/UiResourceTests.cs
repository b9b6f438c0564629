using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace RalteTec.Tests
{
    /// <summary>
    /// The windows look their texts up by key (FindResource, DynamicResource) in the language
    /// dictionary that ApplicationStatus merges; a key missing there throws or shows nothing.
    /// A StringKeyID constant is its own key.
    /// </summary>
    public class UiResourceTests
    {
        /// <summary>
        /// XAML language namespace, needed to read x:Key attributes.
        /// </summary>
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static string WpfFormDir()
        {
            var dir = new DirectoryInfo(Directory.GetCurrentDirectory());
            // Walks up from the working directory to the solution folder. Without one, dir becomes
            // null at the root and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "RalteTec.sln")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "RalteTec.WpfForm");
        }

        private static HashSet<string> Keys(string file)
        {
            // Only direct children of each dictionary root count as keys.
            return new HashSet<string>(XDocument.Load(file).Root.Elements()
                .Select(e => (string)e.Attribute(X + "Key")).Where(k => k != null));
        }

        [Fact]
        public void BothLanguagesHoldEveryKeyTheWindowsLookUp()
        {
            string form = WpfFormDir();
            var zh = Keys(Path.Combine(form, "Template", "LanguageResources_zh-CN.xaml"));
            var en = Keys(Path.Combine(form, "Template", "LanguageResources_en-US.xaml"));
            var styles = Keys(Path.Combine(form, "Template", "Styles.xaml"));
            // Both language dictionaries must hold exactly the same keys.
            Assert.Equal(zh.OrderBy(k => k), en.OrderBy(k => k));

            var used = new HashSet<string>();
            foreach (string cs in Directory.GetFiles(Path.Combine(form, "src"), "*.cs", SearchOption.AllDirectories))
            {
                // Matches FindResource("key"), with or without an (object) cast, and
                // StringKeyID.Name. Group 1 or group 2 holds the key.
                foreach (Match m in Regex.Matches(File.ReadAllText(cs), "FindResource\\((?:\\(object\\))?\"([^\"]+)\"\\)|StringKeyID\\.(\\w+)"))
                {
                    used.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
                }
            }
            foreach (string xaml in Directory.GetFiles(Path.Combine(form, "src"), "*.xaml", SearchOption.AllDirectories))
            {
                string text = File.ReadAllText(xaml);
                var local = new HashSet<string>(Regex.Matches(text, "x:Key=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
                foreach (Match m in Regex.Matches(text, "(?:Dynamic|Static)Resource (\\w+)"))
                {
                    // A key defined in the same XAML is a local resource, so it is not looked up
                    // in the language dictionaries.
                    if (!local.Contains(m.Groups[1].Value))
                    {
                        used.Add(m.Groups[1].Value);
                    }
                }
            }
            // MenuHeight and ImageCompareResources are resources of the main window and of the
            // image controls themselves.
            var missing = used.Where(k => !zh.Contains(k) && !styles.Contains(k) && k != "MenuHeight" && k != "ImageCompareResources").ToList();
            Assert.Empty(missing);
        }
    }
}
