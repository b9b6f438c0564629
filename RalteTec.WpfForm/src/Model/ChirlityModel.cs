/*
 * Groups a Kid string with two JSON strings, one for structure data and one for chirality data.
 */
namespace RalteTec.WpfForm.Model
{
    public class ChirlityModel
    {
        public string Kid { get; set; }
        public string StructJson { get; set; }
        public string ChirlityJson { get; set; }
    }
}
