using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.WpfForm.PublicClass;
using System.Linq;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// The country/region picker of the account forms (AreCountryView) that also gives the
    /// dialling code of the chosen country, or takes one and shows its country.
    /// </summary>
    public class AreCodeUserControl : AreCountryView
    {
        public string AreCode
        {
            get { return VerificationGlobalRoaming() ? currentCountry.Value : ""; }
            set
            {
                GlobalRoamingModel country = GlobalRoamingDAL.GetGlobalRoamingDataList(ApplicationStatus.CurrentLanguagePage)
                    .FirstOrDefault(g => g.Value == value);
                if (country != null)
                {
                    currentCountry = country;
                    txtGlobalRoaming.Text = country.Country;
                }
            }
        }
    }
}
