/*
 * Holds version and build as plain strings, and nothing in this class parses or compares them.
 */
namespace RalteTec.WpfForm.Model
{
    public class KingVersionModel
    {
        public string version{ get; set; }
        public string build{ get; set; }
    }
}
