using System.Windows.Markup;

namespace RalteTec.WpfForm.HelpToolClass
{
    /// <summary>
    /// A WPF element has one parent only; a copy through XAML lets the same content sit on a
    /// second button.
    /// </summary>
    public static class XamlHelpUtil
    {
        public static object CloneXamlContent(object content)
        {
            if (content == null)
            {
                return null;
            }
            return XamlReader.Parse(XamlWriter.Save(content));
        }
    }
}
