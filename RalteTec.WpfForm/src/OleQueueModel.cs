/*
 * Plain data holder for a JSON string, a file path and a format value, each starting as an empty
 * string.
 */
namespace RalteTec.WpfForm
{
    public class OleQueueModel
    {
        public OleQueueModel()
        { }

        public string kdJson = "";

        public string filePath = "";

        public string formatValue = "";
    }
}
