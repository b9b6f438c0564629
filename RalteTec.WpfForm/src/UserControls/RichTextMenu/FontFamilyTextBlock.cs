/*
 * TextBlock that serves as a font-family tool in a rich text menu, keeping the current font name
 * in its Text. SetFontName changes the name quietly, while ApplyFontName also invokes the listener
 * stored by SetClickListener.
 */
using System.Windows;
using System.Windows.Controls;
using TextEditerRichControl;

namespace RalteTec.WpfForm.UserControls.RichTextMenu
{
    public class FontFamilyTextBlock : TextBlock, BaseToolView, FontFamilyToolView
    {
        /// <summary>
        /// Null until SetClickListener is called; only ApplyFontName invokes it.
        /// </summary>
        private RichTextEventHandler clickHandler;

        /// <summary>
        /// Falls back to "Arial" when Text is null or empty and writes it back into Text, so later
        /// reads return the same name.
        /// </summary>
        public string GetFontName()
        {
            string fontName = Text;
            if (string.IsNullOrEmpty(fontName))
            {
                fontName = "Arial";
                SetFontName(fontName);
            }

            return fontName;
        }

        /// <summary>
        /// Always reports true.
        /// </summary>
        public bool IsToolCheck()
        {
            return true;
        }

        public void SetClickListener(RichTextEventHandler Click)
        {
            this.clickHandler = Click;
        }

        /// <summary>
        /// Sets the text without calling the click handler. ApplyFontName sets it and then calls
        /// the handler.
        /// </summary>
        public void SetFontName(string value)
        {
            Text = value;
        }

        public void ApplyFontName(string value)
        {
            Text = value;
            if (clickHandler != null)
            {
                clickHandler();
            }
        }

        /// <summary>
        /// Ignores isCheck; the check state has no visual effect here.
        /// </summary>
        public void ToolCheck(bool isCheck)
        {

        }
    }
}
