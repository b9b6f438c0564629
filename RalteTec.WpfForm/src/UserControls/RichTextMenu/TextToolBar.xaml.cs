using RalteTec.WpfForm.Model;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TextEditerControl.Document;
using TextEditerRichControl;

namespace RalteTec.WpfForm.UserControls.RichTextMenu
{
    public delegate void ConfigDataUpdateHandler(OtherUIConfigModel config);

    /// <summary>
    /// The text toolbar over the in-canvas editor: font, size, bold, italic, sub-/superscript,
    /// chemistry formula, alignment, and a pin that keeps the toolbar where it is (saved in the
    /// UI config, which ConfigDataUPdataHandler hands to the main window).
    /// </summary>
    public partial class TextToolBar : UserControl
    {
        /// <summary>
        /// The names offered in the font box. A font outside this list leaves the box with no
        /// selection.
        /// </summary>
        private static readonly string[] FontNames = { "Arial", "Times New Roman", "Courier New", "Symbol", "Microsoft YaHei", "SimSun" };
        private static readonly int[] FontSizes = { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 };
        private OtherUIConfigModel config;

        public event ConfigDataUpdateHandler ConfigDataUPdataHandler;

        public TextToolBar()
        {
            InitializeComponent();
            cmbFontFamily.ItemsSource = FontNames;
            cmbFontSize.ItemsSource = FontSizes;
            // Keeps both boxes in step when a tool writes a font or size into its view. Setting
            // SelectedItem does not close a drop-down, so nothing is reapplied. A size that is not
            // an int clears the selection.
            DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock))
                .AddValueChanged(fontFamilyView, (sender, e) => cmbFontFamily.SelectedItem = fontFamilyView.Text);
            DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock))
                .AddValueChanged(fontSizeView, (sender, e) => cmbFontSize.SelectedItem = int.TryParse(fontSizeView.Text, out int size) ? (object)size : null);
        }

        /// <summary>
        /// Builds the tools of an editor on the views of this toolbar.
        /// </summary>
        public SpanToolManager CreateTools(TextRichEditer editer)
        {
            var manager = new SpanToolManager(editer);
            // Each tool drives one view. The three AlignTools are enabled and disabled together
            // through alignButtons.
            BaseSpanTool[] tools =
            {
                new FontFamilyTool(fontFamilyView), new FontSizeTool(fontSizeView),
                new BlodTool(btnBold), new ItalicTool(btnItalic),
                new SubscriptTool(btnSubscript), new SuperscriptTool(btnSuperscript), new ChemTool(btnChem),
                new AlignTool(btnAlignLeft, AlignEnum.Left), new AlignTool(btnAlignCenter, AlignEnum.Center), new AlignTool(btnAlignRight, AlignEnum.Right)
            };
            foreach (BaseSpanTool tool in tools)
            {
                // Every tool gets the editor before it joins the manager.
                tool.SetRichTextBox(editer);
                manager.addTool(tool);
            }
            return manager;
        }

        public void AlignEnable(bool enable)
        {
            alignButtons.IsEnabled = enable;
        }

        /// <summary>
        /// Places the toolbar: at its pinned place, or just above the editor (below it when there
        /// is no room above), kept inside the canvas view.
        /// </summary>
        public void Place(OtherUIConfigModel config, double viewWidth, double leftRuler, double viewHeight, double topRuler,
            double editorX, double editorY, double editorHeight)
        {
            this.config = config;
            RichTextMenuConfig menuConfig = config?.RichMenuConfig;
            btnLock.IsChecked = menuConfig != null && menuConfig.IsLockLocation;
            // Measured first so DesiredSize is known even before the toolbar's first layout pass.
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double x, y;
            if (menuConfig != null && menuConfig.IsLockLocation)
            {
                x = menuConfig.LockX;
                y = menuConfig.LockY;
            }
            else
            {
                x = editorX;
                // There is a 6-unit gap to the editor. For example, an editor at y 100 with a
                // 30-high toolbar gives y 64.
                y = editorY - DesiredSize.Height - 6;
                if (y < topRuler)
                {
                    y = editorY + editorHeight + 6;
                }
            }
            // A pinned place is clamped too, so a place saved in a larger view is pulled back
            // inside.
            MoveTo(x, y, viewWidth, leftRuler, viewHeight, topRuler);
        }

        public void KeepInside(double viewWidth, double leftRuler, double viewHeight, double topRuler)
        {
            var transform = RenderTransform as System.Windows.Media.TranslateTransform;
            MoveTo(transform?.X ?? 0, transform?.Y ?? 0, viewWidth, leftRuler, viewHeight, topRuler);
        }

        private void MoveTo(double x, double y, double viewWidth, double leftRuler, double viewHeight, double topRuler)
        {
            // ActualWidth and ActualHeight are 0 before the first layout, so the measured size is
            // used instead.
            double width = ActualWidth > 0 ? ActualWidth : DesiredSize.Width;
            double height = ActualHeight > 0 ? ActualHeight : DesiredSize.Height;
            // Max is applied after Min, so a toolbar wider than the view sticks to the left ruler.
            // For example, leftRuler 20, viewWidth 500 and width 100 clamp x into 20..420.
            x = System.Math.Max(leftRuler, System.Math.Min(x, leftRuler + viewWidth - width));
            y = System.Math.Max(topRuler, System.Math.Min(y, topRuler + viewHeight - height));
            RenderTransform = new System.Windows.Media.TranslateTransform(x, y);
        }

        private void CmbFontFamily_DropDownClosed(object sender, System.EventArgs e)
        {
            // Applies only on a real change, so opening and closing the box without a new choice
            // does not reapply the font.
            if (cmbFontFamily.SelectedItem is string name && name != fontFamilyView.Text)
            {
                fontFamilyView.ApplyFontName(name);
            }
        }

        private void CmbFontSize_DropDownClosed(object sender, System.EventArgs e)
        {
            if (cmbFontSize.SelectedItem is int size && size.ToString() != fontSizeView.Text)
            {
                fontSizeView.AppleFontSize(size.ToString());
            }
        }

        private void BtnLock_Click(object sender, RoutedEventArgs e)
        {
            // Before the first Place there is no config to save into.
            if (config == null)
            {
                return;
            }
            var transform = RenderTransform as System.Windows.Media.TranslateTransform;
            // The current offset becomes the pinned place. Unpinning also writes the offset, with
            // IsLockLocation false.
            config.RichMenuConfig = new RichTextMenuConfig
            {
                IsLockLocation = btnLock.IsChecked == true,
                LockX = transform?.X ?? 0,
                LockY = transform?.Y ?? 0
            };
            ConfigDataUPdataHandler?.Invoke(config);
        }
    }
}
