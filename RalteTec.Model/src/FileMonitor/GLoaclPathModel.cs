/*
 * Describes one local folder path: its default flag, its file count, and its space figures kept as
 * preformatted text.
 */
namespace RalteTec.Model.FileMonitor
{
    public class GLoaclPathModel
    {
        public string FolderPath { get; set; }

        public int IsDefault { get; set; }

        public int FileCount { get; set; }

        public string UsedSpace { get; set; }

        public string EnableSpace { get; set; }
    }
}
