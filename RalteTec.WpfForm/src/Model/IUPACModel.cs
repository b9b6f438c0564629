/*
 * A success flag and a result string that starts empty rather than null.
 */
namespace RalteTec.WpfForm.Model
{
    public class IUPACModel
    {
        public bool success { get; set; }
        public string result { get; set; } = "";
    }
}
