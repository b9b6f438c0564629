/*
 * A country picker: a text box with a popup list of GlobalRoamingModel entries that filters as the
 * user types and sets currentCountry when an entry is picked or the typed name matches one
 * exactly. OnContentRendered must run first, because it loads the list from GlobalRoamingDAL into
 * static fields and preselects the country for the stored short code. A mask overlay covers the
 * text box while idle, and a click on it hides the mask, focuses the box and opens the full list
 * scrolled to the first match. Picking an entry, pressing Return and closing the popup all call
 * LostFocusHander so the host can react.
 */
using RalteTec.Common;
using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.PublicClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.UserControls
{
    public partial class AreCountryView : UserControl
    {
        string countryShortCode = UserAccountMemoryHelper.GetShortCode();
        public GlobalRoamingModel currentCountry;
        /// <summary>
        /// Full list for the current language; it is static, so loading it in one instance replaces
        /// it for every instance.
        /// </summary>
        private static List<GlobalRoamingModel> globalRoamingList;
        /// <summary>
        /// The list bound to cmbGlobalRoaming after the latest filtering.
        /// </summary>
        private static List<GlobalRoamingModel> currentFolteredGlobalRoamingList;

        public delegate void AreCodeLostFocus();

        /// <summary>
        /// Called after a pick, on Return and when the popup closes; the host must assign it before
        /// any of these can happen.
        /// </summary>
        public AreCodeLostFocus LostFocusHander;
        public AreCountryView()
        {
            InitializeComponent();

        }

        public void OnContentRendered()
        {
            try
            {
                GetGlobalRoaming();
                InternetCheckHelper.CanConnectInternet();
                GlobalRoamingModel globalRoaming = GlobalRoamingDAL.GetCountryNameByCountry(countryShortCode, ApplicationStatus.CurrentLanguagePage);
                if (globalRoaming != null)
                {
                    currentCountry = globalRoaming;
                    txtGlobalRoaming.Text = currentCountry.Country;
                }
            }
            catch (Exception er)
            {
                Console.WriteLine(er);
            }

        }

        private void GetGlobalRoaming()
        {
            globalRoamingList = GlobalRoamingDAL.GetGlobalRoamingDataList(ApplicationStatus.CurrentLanguagePage);
            // ToList makes a copy, so later filtering never alters globalRoamingList.
            currentFolteredGlobalRoamingList = globalRoamingList.ToList<GlobalRoamingModel>();
            cmbGlobalRoaming.ItemsSource = currentFolteredGlobalRoamingList;
        }

        private void ShowAllGlobalRoaming()
        {
            bool hasOffsetData = false;
            // Task.Run only queues the work, and Dispatcher.Invoke runs all of it on the UI
            // thread.
            Task.Run(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Rebinds the unfiltered list, undoing any earlier typed filter.
                    cmbGlobalRoaming.ItemsSource = globalRoamingList;

                    for (int i = 0; i < globalRoamingList.Count; i++)
                    {
                        if (globalRoamingList[i].Country.Contains(txtGlobalRoaming.Text))
                        {
                            // Scrolls 26 units per entry, so a first match at index 4 gives offset
                            // 104.
                            BackElement.ScrollToVerticalOffset(26 * i);
                            hasOffsetData = true;
                            break;
                        }
                    }
                    GlobalRoamingPopup.IsOpen = true;
                    // No entry contains the text, so the list starts from the top.
                    if (!hasOffsetData)
                    {
                        BackElement.ScrollToTop();
                    }
                });
            });
        }

        /// <summary>
        /// Exact, case-sensitive comparison on Country; empty text returns false, and a match also
        /// becomes currentCountry.
        /// </summary>
        public bool VerificationGlobalRoaming()
        {
            bool result = false;
            if (!string.IsNullOrEmpty(txtGlobalRoaming.Text))
            {
                foreach (var item in globalRoamingList)
                {
                    if (item.Country == txtGlobalRoaming.Text)
                    {
                        result = true;
                        currentCountry = item;
                        break;
                    }
                }
            }
            return result;

        }
        private void BtnSelectSpecMark_Click(object sender, RoutedEventArgs e)
        {
            currentCountry = (sender as GNormalButton).Tag as GlobalRoamingModel;
            txtGlobalRoaming.Text = currentCountry.Country;
            GlobalRoamingPopup.IsOpen = false;
            LostFocusHander();

        }

        private void txtGlobalRoaming_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Console.WriteLine("key666->" + e.Key.ToString());
            if (e.Key == Key.Tab)
            {
                // Marking Tab handled keeps focus in the box while typing.
                e.Handled = true;
            }
        }
        private void txtGlobalRoaming_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                if (GlobalRoamingPopup.IsOpen)
                {
                    GlobalRoamingPopup.IsOpen = false;
                }
                LostFocusHander();
                return;
            }

            if (cmbGlobalRoaming != null && globalRoamingList != null)
            {
                // Keeps entries containing the text either as typed or case-insensitively, so
                // "chi" matches "China"; empty text keeps every entry.
                currentFolteredGlobalRoamingList = globalRoamingList.Where(g => (g.Country.Contains(txtGlobalRoaming.Text) || g.Country.ToLower().Contains(txtGlobalRoaming.Text.ToLower()))).ToList();
                cmbGlobalRoaming.ItemsSource = currentFolteredGlobalRoamingList;
                BackElement.ScrollToTop();
                if (!GlobalRoamingPopup.IsOpen)
                {
                    GlobalRoamingPopup.IsOpen = true;
                }
            }
        }
        private void txtGlobalRoaming_LostFocus(object sender, RoutedEventArgs e)
        {
            // Showing the mask again sends the next click through the mask handlers.
            globalRoamingMask.Visibility = Visibility.Visible;
        }
        private void GlobalRoamingPopup_Closed(object sender, EventArgs e)
        {
            globalRoamingMask.Visibility = Visibility.Visible;
            LostFocusHander();
        }

        /// <summary>
        /// Set on press so the list opens only when both press and release land on the mask.
        /// </summary>
        bool isButtonOnGlobalRoamingMaskDown;
        private void globalRoamingMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isButtonOnGlobalRoamingMaskDown = true;
        }

        private void globalRoamingMask_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isButtonOnGlobalRoamingMaskDown)
            {
                isButtonOnGlobalRoamingMaskDown = false;
                ShowAllGlobalRoaming();
                txtGlobalRoaming.Focus();
                // Puts the caret after the existing text.
                txtGlobalRoaming.Select(txtGlobalRoaming.Text.Length, 1);
                globalRoamingMask.Visibility = Visibility.Collapsed;
            }

        }

        private void txtGlobalRoaming_GotFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
