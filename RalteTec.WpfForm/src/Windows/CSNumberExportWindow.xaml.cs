/*
 * Lets the user look up records either by text made of digits and hyphens or by a name, choose one
 * record from a popup list, and paste its structure. Non-numeric text starts a name search on
 * every text change. Pressing Enter sends complete hyphenated numbers to searchCas and any other
 * text to searchName. Both searches share the cancelable request handle, the popup, the result
 * list and the searchCount counter, which hides the progress indicator only when it returns to
 * zero. Picking an item stores it in selectedSearchModel and enables Confirm, which converts the
 * item's Keywords and pastes the result.
 */
using TalleFen;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.UserControls;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalteTec.WpfForm.Logic;
using Newtonsoft.Json;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.CoreDataLibImpl;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// CSNumberExportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CSNumberExportWindow : Window
    {
        /// <summary>
        /// Item chosen from the popup list. Every new search resets it to null, and Confirm reads
        /// it.
        /// </summary>
        private CASSearchResultModel selectedSearchModel = null;
        /// <summary>
        /// Results of the latest successful search. When this is null or empty, a text change
        /// closes the popup.
        /// </summary>
        private List<CASSearchResultModel> FilterModels = null;
        /// <summary>
        /// Count of searches started but not yet stopped. StartSearch increments it and StopSearch
        /// decrements it.
        /// </summary>
        private int searchCount = 0;
        /// <summary>
        /// Handle of the latest request. Each new search cancels it before it issues its own
        /// request.
        /// </summary>
        private HttpCancelable cancelable = null;

        public CSNumberExportWindow()
        {
            InitializeComponent();
            // The handler is attached in code so that btnItem_Click can detach it and reattach it
            // around its own assignment to Text.
            this.tbInput.TextChanged += tbInput_TextChanged;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The window closes first, and the paste below then runs on the remembered selection.
            this.Close();
            if (selectedSearchModel != null)
            {
                // Reads the palette's format settings so the converted structure uses its fixed
                // length and chain angle. The chain angle is turned from degrees to radians.
                GFormatValue gFormatValue = JsonConvert.DeserializeObject<GFormatValue>(KDPaletteUtil.GetFormatValue(""));
                // Converts the selected item's Keywords into a JSON model. A paste happens only
                // when Code is 0.
                KDDataJsonModel kdData = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertSmiles2Json(selectedSearchModel.Keywords, gFormatValue.FixedLength.ToFloat(), DrawingCommonTool.AngleToRadian(gFormatValue.ChainsAngle).ToFloat())));
                if (kdData.Code == 0)
                {
                    KDPaletteUtil.PasteStruct(kdData.KDJson, true, true);
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void seachResultPop_Closed(object sender, EventArgs e)
        {
        }

        private void btnItem_Click(object sender, RoutedEventArgs e)
        {
            GNormalButton btn = (GNormalButton)sender;
            // Each list button carries its result model in Tag.
            selectedSearchModel = (CASSearchResultModel)btn.Tag;
            if (selectedSearchModel != null)
            {
                btnConfirm.IsEnabled = true;
            }
            seachResultPop.IsOpen = false;
            // Detaching the handler lets the chosen title be written into the box without starting
            // a name search or disabling Confirm again.
            this.tbInput.TextChanged -= tbInput_TextChanged;
            this.tbInput.Text = selectedSearchModel.ShowTitle;
            this.tbInput.TextChanged += tbInput_TextChanged;
            // Emptying the list keeps OnPropertyChanged from reopening the popup when the window
            // becomes visible again.
            cmbGlobalRoaming.ItemsSource = new List<RalteTec.WpfForm.Model.CASSearchResultModel>();
        }
        #region 输入
        private void tbInput_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the full search, and marking the event handled stops further processing
            // of the key.
            if (e.Key == Key.Return)
            {
                search();
                e.Handled = true;
            }
        }

        private void tbInput_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void tbInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = this.tbInput.Text.Trim();
            // The popup closes here only when no earlier search left any results.
            if (FilterModels == null || FilterModels.Count == 0)
            {
                seachResultPop.IsOpen = false;
            }
            if (!string.IsNullOrEmpty(text))
            {
                // Partial number input is left for Enter, so only other text searches while
                // typing. For example, "64-17" starts nothing, while "ethanol" starts a name
                // search.
                if (!IsInputCas(text))
                {
                    searchName(text);
                }
            }
            // Any edit invalidates the previous selection until an item is picked again.
            this.btnConfirm.IsEnabled = false;
        }
        private void StartSearch()
        {
            lbEmpty.Visibility = Visibility.Collapsed;
            progressView.Visibility = Visibility.Visible;
            seachResultPop.IsOpen = false;
            // Setting IsOpen to false and then to true forces a close-open cycle, even when the
            // popup was already open.
            seachResultPop.IsOpen = true;
            selectedSearchModel = null;
            btnConfirm.IsEnabled = false;
            searchCount++;
        }
        private void StopSearch()
        {
            searchCount--;
            // With overlapping searches the indicator stays visible. For example, two starts give
            // a count of 2, and the first stop leaves 1.
            if (searchCount == 0)
            {
                progressView.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 是否是输入的CAS号
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool IsInputCas(string text)
        {
            // Accepts forms that are still being typed. "123", "123-" and "12-34-5" match, but
            // "12a" and "-12" do not.
            if (Regex.IsMatch(text, @"^\d{1,}$"))
            {
                Console.WriteLine("ddd");
                return true;
            }
            if (Regex.IsMatch(text, @"^(\d{1,}-){1,}$"))
            {
                Console.WriteLine("ddd-");
                return true;
            }
            if (Regex.IsMatch(text, @"^(\d{1,}-){1,}\d{1,}$"))
            {
                Console.WriteLine("ddd-ddd");
                return true;
            }
            Console.WriteLine("sss");
            return false;
        }
        private bool IsCas(string text)
        {
            // Requires a complete form, meaning at least one hyphen that ends in digits. "50-00-0"
            // passes, but "50" and "50-" fail, so pressing Enter on them runs a name search.
            if (Regex.IsMatch(text, @"^(\d{1,}-){1,}\d{1,}$"))
            {
                return true;
            }
            return false;
        }
        private void search()
        {
            string text = this.tbInput.Text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                if (IsCas(text))
                {
                    searchCas(text);
                }
                else
                {
                    searchName(text);
                }
            }
        }
        #endregion

        /// <summary>
        /// Shape of the response body. A status of 1 means data holds the results, and any other
        /// status means info holds the message to show.
        /// </summary>
        private class SearchResultModel
        {
            public int status;
            public string info;
            public List<CASSearchResultModel> data;
        }

        private async void searchCas(string cas)
        {
            StartSearch();
            if (cancelable != null)
            {
                // Cancels the earlier request so that its handle is replaced by this search's
                // handle.
                cancelable.Cancle();
            }
            RequestParams param = new RequestParams();
            // All body values are sent as strings. This search asks for a count of 1 starting at
            // id 0.
            param.AddBodyParam("searchType", "9");
            param.AddBodyParam("startId", "0");
            param.AddBodyParam("count", "1");
            param.AddBodyParam("keywords", cas);
            param.AddBodyParam("minSamePer", "0.8");
            param.AddBodyParam("maxSamePer", "1");
            cancelable = new HttpCancelable();

            // The awaited tuple pairs the transport response (Item1) with the parsed body (Item2).
            var v = await HttpManager.HttpRequest<SearchResultModel>(UrlConfig.CasSearchUrl, param, cancelable);
            var response = v.Item1;
            var result = v.Item2;
            if (response.IsSuccess)
            {
                List<CASSearchResultModel> list = new List<CASSearchResultModel>();
                if (result == null)
                {
                    return;
                }


                if (result.status == 1)
                {
                    List<CASSearchResultModel> data = result.data;
                    if (data != null)
                    {
                        foreach (CASSearchResultModel model in data)
                        {
                            // Number search results display their CASNo.
                            model.ShowTitle = model.CASNo;
                        }
                        list.AddRange(data);
                    }
                }
                else
                {
                    // A status other than 1 shows info and leaves the list empty, so the empty
                    // label appears below.
                    ShowMessage(result.info);
                }
                if (list.Count > 0)
                {
                    lbEmpty.Visibility = Visibility.Collapsed;
                }
                else
                {
                    lbEmpty.Visibility = Visibility.Visible;
                }
                FilterModels = list;
                // Stores the list in FilterModels, which TextChanged checks, and binds it as the
                // popup list.
                cmbGlobalRoaming.ItemsSource = FilterModels;

            }
            else
            {
                // On a transport failure the message appears only when showMsg is set, and the
                // previous results stay in place.
                if (response.showMsg)
                {
                    ShowMessage(response.errorMsg);
                }
            }
            StopSearch();
        }
        private void ShowMessage(string msg)
        {
            // Empty or null messages are ignored instead of showing a blank dialog.
            if (!string.IsNullOrEmpty(msg))
            {
                ViewLogic.ShowMessage(this, msg);
            }
        }
        private async void searchName(string word)
        {
            StartSearch();
            if (cancelable != null)
            {
                cancelable.Cancle();
            }
            RequestParams param = new RequestParams();
            param.AddBodyParam("startId", "0");
            // A name search asks for a count of 15 starting at id 0.
            param.AddBodyParam("count", "15");
            param.AddBodyParam("keywords", word);
            param.AddBodyParam("pageIndex", "-1");
            cancelable = new HttpCancelable();

            var v = await HttpManager.HttpRequest<SearchResultModel>(UrlConfig.NameSearchUrl, param, cancelable);
            var response = v.Item1;
            var result = v.Item2;
            if (response.IsSuccess)
            {
                List<CASSearchResultModel> list = new List<CASSearchResultModel>();
                if (result == null)
                {
                    return;
                }
                if (result.status == 1)
                {
                    List<CASSearchResultModel> data = result.data;
                    if (data != null)
                    {
                        foreach (CASSearchResultModel model in data)
                        {
                            string name = "";
                            // If the search word contains any character in the range U+4E00 to
                            // U+9FBB, titlecn is shown; otherwise RecordTitle is shown. For
                            // example, "乙醇" selects titlecn.
                            if (Regex.IsMatch(word, @"[\u4E00-\u9FBB]"))
                            {
                                name = model.titlecn;
                            }
                            else
                            {
                                name = model.RecordTitle;
                            }
                            if (!string.IsNullOrEmpty(name))
                            {
                                // Strips italic tags so the title displays as plain text.
                                name = name.Replace("<i>", "").Replace("</i>", "");
                            }
                            model.ShowTitle = name;
                        }
                        list.AddRange(data);
                    }
                }
                else
                {
                    ShowMessage(result.info);
                }
                if (list.Count > 0)
                {
                    lbEmpty.Visibility = Visibility.Collapsed;
                }
                else
                {
                    lbEmpty.Visibility = Visibility.Visible;
                }
                FilterModels = list;
                cmbGlobalRoaming.ItemsSource = list;
            }
            else
            {
                if (response.showMsg)
                {
                    ShowMessage(response.errorMsg);
                }
            }
            StopSearch();
        }

        /// <summary>
        /// 当窗体的可见性属性变化的时候
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Hiding the window closes the popup. Showing it again reopens the popup only when the
            // bound list has items.
            if (e.Property.Name == "IsVisible")
            {
                if (this.Visibility == Visibility.Hidden)
                {
                    seachResultPop.IsOpen = false;
                }
                else
                {
                    if (this.Visibility == Visibility.Visible && !seachResultPop.IsOpen)
                    {
                        // This cast holds because the class assigns only
                        // List<CASSearchResultModel> instances to ItemsSource.
                        List<CASSearchResultModel> list = (List<CASSearchResultModel>)cmbGlobalRoaming.ItemsSource;
                        if (list != null && list.Count > 0)
                        {
                            seachResultPop.IsOpen = true;
                        }
                    }
                }
            }
        }
    }
}
