using RalteTec.WpfForm.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TextEditerRichControl;

namespace RalteTec.WpfForm.UserControls.RichTextMenu
{
    /// <summary>
    /// The in-canvas text editing of a palette: the rich-text editor, placed over the text being
    /// edited, and its toolbar (TextMenu), which the palette shows beside it.
    /// </summary>
    public class PaletteEditerContent : UserControl
    {
        private readonly TextToolBar textMenu;

        public PaletteEditerContent()
        {
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            TextRichEditer = new TextRichEditer
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };
            Content = TextRichEditer;
            // The toolbar is not part of this control's content. It starts collapsed, and the
            // palette places it and shows it.
            textMenu = new TextToolBar { Visibility = Visibility.Collapsed };
            // RestTool and the toolbar views reach the editor through this manager, so the tools
            // are bound here before the editor is used.
            TextRichEditer.toolManager = textMenu.CreateTools(TextRichEditer);
        }

        public TextRichEditer TextRichEditer { get; }

        public TextToolBar TextMenu => textMenu;

        public bool IsSingleLine => TextRichEditer.IsSingleLine;

        public void TranslateEditer(double x, double y)
        {
            // Replaces the transform on each call, so the offset is absolute rather than added to
            // the previous one.
            TextRichEditer.RenderTransform = new TranslateTransform(x, y);
        }

        public void TranslateTextMenu(OtherUIConfigModel config, double viewWidth, double leftRuler, double viewHeight, double topRuler, double x, double y)
        {
            // The editor's current height lets the toolbar go below the editor when there is no
            // room above it.
            textMenu.Place(config, viewWidth, leftRuler, viewHeight, topRuler, x, y, TextRichEditer.ActualHeight);
        }

        public void onWindowSizeChange(double viewWidth, double leftRuler, double viewHeight, double topRuler)
        {
            textMenu.KeepInside(viewWidth, leftRuler, viewHeight, topRuler);
        }

        public void SetVisibility(Visibility visibility)
        {
            // The control, its toolbar and the editor are hidden or shown together.
            Visibility = visibility;
            textMenu.Visibility = visibility;
            TextRichEditer.SetVisibility(visibility);
        }

        public string GetHtml()
        {
            return TextRichEditer.GetHtml();
        }

        public void SetScale(float scale)
        {
            TextRichEditer.SetScale(scale);
        }

        public void AlignEnable(bool enable)
        {
            textMenu.AlignEnable(enable);
        }

        public void RestTool()
        {
            TextRichEditer.toolManager.RestTool();
        }
    }
}
