/*
 * A popup lists browser tabs, highlights the current one through a style selector, and reports
 * close and select actions through events. show must be called first, because it supplies the
 * ObservableCollection that the selection handler casts ItemsSource back to, and it opens the
 * popup. Picking an item swaps in a new selector marked with that tab, closes the popup and raises
 * ShowTabHandler.
 */
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.UserControls;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace RalteTec.WpfForm.WorkStation
{
    /// <summary>
    /// WorkStationTabsPopu.xaml 的交互逻辑
    /// </summary>
    public partial class WorkStationTabsPopu : Popup
    {
        /// <summary>
        /// Holds the tab to highlight and is replaced on each selection.
        /// </summary>
        private ListSelector TemplateSelector;
        public WorkStationTabsPopu()
        {
            InitializeComponent();
            TemplateSelector = new ListSelector();
            TabsItemsControl.ItemContainerStyleSelector = TemplateSelector;
        }



        // 依赖项属性
        #region DependencyProperty
        //最大内容高度
        public static readonly DependencyProperty MaxContentHeightProperty =
            DependencyProperty.Register("MaxContentHeight", typeof(double), typeof(WorkStationTabsPopu),
                new FrameworkPropertyMetadata((double)500, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    null, null, true, UpdateSourceTrigger.PropertyChanged));


        //最大内容高度
        public double MaxContentHeight
        {
            // Defaults to 500, binds two-way by default and pushes each change to the source at
            // once.
            get { return (double)GetValue(MaxContentHeightProperty); }
            set { SetValue(MaxContentHeightProperty, value); }
        }
        #endregion


        public event Action<BrowserTabViewModel> CloseTabHandler;

        public event Action<BrowserTabViewModel> ShowTabHandler;

        public void show(ObservableCollection<BrowserTabViewModel> tabs, BrowserTabViewModel SelectedTab)
        {
            TabsItemsControl.ItemsSource = tabs;
            // The selector compares with ==, so SelectedTab is highlighted only if it is == to an
            // item in tabs.
            TemplateSelector.SelectedTabModel = SelectedTab;
            this.IsOpen = true;
        }

        private void BtnItemClose_Click(object sender, RoutedEventArgs e)
        {

            // Each close button's Tag holds the tab model it closes.
            GNormalButton btn = (GNormalButton)sender;
            CloseTabHandler?.Invoke((BrowserTabViewModel)btn.Tag);
        }

        private void TabsItemsControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores the change that leaves no selection, when SelectedIndex is -1.
            if (TabsItemsControl.SelectedIndex < 0)
            {
                return;
            }
            BrowserTabViewModel selectedTab = ((ObservableCollection<BrowserTabViewModel>)TabsItemsControl.ItemsSource)[TabsItemsControl.SelectedIndex];
            // A new selector instance is assigned so the control re-applies container styles for
            // the newly selected tab.
            TemplateSelector = new ListSelector();
            TabsItemsControl.ItemContainerStyleSelector = TemplateSelector;
            TemplateSelector.SelectedTabModel = selectedTab;
            this.IsOpen = false;
            ShowTabHandler?.Invoke(selectedTab);
        }

        private void TabsItemsControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking a right-click handled here keeps it from selecting an item.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                return;
            }
        }

        private void TabsItemsControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

        }

        public class ListSelector : StyleSelector
        {
            public BrowserTabViewModel SelectedTabModel { get; set; }

            public override Style SelectStyle(object item, DependencyObject container)
            {
                FrameworkElement element = container as FrameworkElement;
                BrowserTabViewModel tabModel = item as BrowserTabViewModel;
                // Resources are looked up from the item container upward, and FindResource throws
                // if the key is missing.
                if (SelectedTabModel != null && tabModel == SelectedTabModel)
                {
                    return element.FindResource("SelectedStyle") as Style;
                }
                return element.FindResource("UnSelectedStyle") as Style;
            }
        }
    }
}
