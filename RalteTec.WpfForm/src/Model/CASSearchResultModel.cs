
/*
 * Holds one CAS search result. Only ShowTitle is a property; the rest are public fields, and WPF
 * data binding reads properties, not fields.
 */
namespace RalteTec.WpfForm.Model
{
    public class CASSearchResultModel
    {
        public string RecordTitle;

        public string ShowTitle { get; set; }

        public string IUPACName;

        public string CASNo;

        public string MF;

        public string RecordNumber;

        public string MW;

        public string Keywords;

        public string SupplyCount;

        public string CID;
        public string titlecn;
    }
}
