/*
 * Drop-down list of the user's companies or groups. Assigning CompanyList prepares each entry in
 * place: it resolves the logo to a remote address or the bundled default, and marks and highlights
 * the group stored by UserCompanyHelper as current. It then binds the list to the combo box and
 * sizes the backing panel to the entry count. Clicking an entry raises SelectBtnClick unless that
 * entry is already the current group, and the verify button forwards to VerifyClick.
 */
using RalteTec.Config;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalteTec.WpfForm.Windows.Account
{
    /// <summary>
    /// UserComanyInfoPopup.xaml 的交互逻辑
    /// </summary>
    public partial class UserComanyInfoPopup : PopupEx
    {
        /// <summary>
        /// Handlers assigned by the owner. Each is raised only when it is set.
        /// </summary>
        public RoutedEventHandler VerifyClick;
        public RoutedEventHandler SelectBtnClick;
        public UserComanyInfoPopup()
        {
            InitializeComponent();
        }

        private List<Logic.UserGroupModel> companyList;

        /// <summary>
        /// The setter does all the preparation and changes the items of the assigned list directly,
        /// so the caller's objects receive the new Logo, Background and IsValid values.
        /// </summary>
        public List<Logic.UserGroupModel> CompanyList
        {
            get { return companyList; }
            set
            {
                companyList = value;
                Console.WriteLine(companyList.Count);
                // The stored group decides which entry is marked current. If it is null, no entry
                // is marked.
                Logic.UserGroupModel group = Logic.UserCompanyHelper.ReadUserGroup();
                foreach (var item in companyList)
                {
                    string userheadStr = (item.Logo ?? "").Trim();
                    // A null, empty or single-space logo gets the bundled default under the
                    // program root. A logo that already starts with http or with the program root
                    // path is used as it is. Any other logo goes through ImageLoader.GetOSSIDUrl.
                    if (item.Logo != null && item.Logo.Length > 0 && item.Logo != " ")
                    {
                        if (!(userheadStr.StartsWith("http")) && !(userheadStr.StartsWith(PathConfig.ProgramExecuteRootPath)))
                        {
                            userheadStr = http.ImageLoader.GetOSSIDUrl(userheadStr);
                        }
                    }
                    else
                    {
                        userheadStr = Path.Combine(PathConfig.ProgramExecuteRootPath, @"Images/WorkStationBrowser/logo.png");
                    }
                    item.Logo = userheadStr;
                    item.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    // Every entry is reset to white and not current first. Only the entry whose
                    // groupID matches the stored group is then set to IsValid 1 with a light
                    // grey-blue background.
                    item.IsValid = 0;
                    if (group != null && item.groupID == group.groupID)
                    {
                        item.IsValid = 1;
                        item.Background = new SolidColorBrush(Color.FromRgb(245, 247, 250));
                    }
                    Console.WriteLine(item.companyName);
                    Console.WriteLine(item.Logo);
                }
                cmbGlobalRoaming.ItemsSource = companyList;
                // Height is 52 per entry, capped at 350 from 7 entries on. For example, 3 entries
                // give 156, while 7 entries give 350 instead of 364. An empty list leaves the
                // height unchanged.
                if (companyList != null && companyList.Count > 0)
                {
                    if (companyList.Count >= 7)
                    {
                        BackElement.Height = 350;
                    }
                    else
                    {
                        BackElement.Height = 52 * companyList.Count;
                    }
                }
            }
        }

        private void btnVerify_Click(object sender, RoutedEventArgs e)
        {
            if (VerifyClick != null)
            {
                VerifyClick(sender, e);
            }     
        }

        private void BtnComSelectSpecMark_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)e.OriginalSource;
            // The button's Tag must hold a boxed int equal to the entry's groupID, otherwise the
            // cast throws.
            int btnIndex = (int)button.Tag;
            foreach (var item in CompanyList)
            {
                if (item.groupID == btnIndex)
                {
                    // Clicking the current group returns without raising SelectBtnClick. A
                    // different group, or a Tag that matches no entry, still raises it.
                    if (item.IsValid == 1)
                    {
                        return;
                    }
                    break;
                }
            }
            if (SelectBtnClick != null)
            {
                SelectBtnClick(sender, e);
            }
        }

        private void PopupEx_Opened(object sender, EventArgs e)
        {
 
        }

        /// <summary>
        /// Rereads the verify button's label from resources, so it follows a language change made
        /// after construction.
        /// </summary>
        public void HandleLanguage()
        {
            this.CompanyBtn.Text = (string)this.FindResource("WorkStationVerifyCompany");
        }

    }
}
