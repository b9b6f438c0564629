using System.Windows;
using System.Windows.Controls.Primitives;
using TextEditerRichControl;

namespace RalteTec.WpfForm.UserControls.RichTextMenu
{
    /// <summary>
    /// A toggle of the text toolbar (bold, italic, sub-/superscript, chemistry, alignment) as the
    /// view of its rich-text tool: a click toggles it and asks the tool to apply.
    /// </summary>
    public class RichToolButton : ToggleButton, BaseToolView
    {
        private RichTextEventHandler clickHandler;

        /// <summary>
        /// An alignment button stays pressed when clicked again; only another alignment releases it.
        /// </summary>
        public bool IsRadio { get; set; }

        public void ToolCheck(bool isCheck)
        {
            IsChecked = isCheck;
        }

        public bool IsToolCheck()
        {
            return IsChecked == true;
        }

        public void SetClickListener(RichTextEventHandler Click)
        {
            clickHandler = Click;
        }

        protected override void OnToggle()
        {
            if (!IsRadio || IsChecked != true)
            {
                base.OnToggle();
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            clickHandler?.Invoke();
        }
    }
}
