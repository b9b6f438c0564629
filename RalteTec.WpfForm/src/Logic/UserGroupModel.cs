/*
 * Holds one work group as Newtonsoft.Json reads it from the group list reply or the group file;
 * IsValidSelect keeps its starting value of 1 whenever the JSON omits it.
 */
namespace RalteTec.WpfForm.Logic
{
    public class UserGroupModel
    {
        public int groupID { get; set; }
        public string companyName { get; set; }
        public string Logo { get; set; }
        public string groupOpenID;

        public int Authority;

        public string status;

        public System.Windows.Media.SolidColorBrush Background { get; set; }

        public int IsValid;

        public int IsValidSelect = 1;
    }
}
