/*
 * TextBlock that serves as a font-size tool in a rich text menu, keeping the size as text.
 * GetFontSize parses it and repairs bad text to 10. AppleFontSize sets new text and invokes the
 * listener stored by SetClickListener.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TextEditerRichControl;

namespace RalteTec.WpfForm.UserControls.RichTextMenu
{
    public class FontSizeTextBlock : TextBlock, BaseToolView, FontSizeToolView
    {
        private RichTextEventHandler clickHandler;

        /// <summary>
        /// Any parse failure (null, empty, "12.5", "abc", or a value beyond int range) rewrites
        /// Text to "10" and returns 10; "12" returns 12 and leaves Text unchanged.
        /// </summary>
        public int GetFontSize()
        {
            try
            {
                return int.Parse(Text);
            }
            catch (Exception)
            {
                SetFontSize(10);
            }

            return 10;
        }

        public bool IsToolCheck()
        {
            return true;
        }

        public void SetClickListener(RichTextEventHandler Click)
        {
            this.clickHandler = Click;
        }

        public void SetFontSize(int value)
        {
            Text = value.ToString() == null ? "" : value.ToString();
        }

        /// <summary>
        /// Stores the value without validating it before invoking the listener; non-numeric text is
        /// replaced only by the next GetFontSize call.
        /// </summary>
        public void AppleFontSize(string value)
        {
            Text = value;
            if (clickHandler != null)
            {
                clickHandler();
            }
        }

        /// <summary>
        /// Ignores isCheck.
        /// </summary>
        public void ToolCheck(bool isCheck)
        {

        }

    }
}
