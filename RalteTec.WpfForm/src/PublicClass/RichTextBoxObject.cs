using RalteTec.Common;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.PublicClass
{
    public class RichTextBoxObject
    {
        private readonly MainWindow mainWindow;
        public RichTextBoxObject(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }


        public void setData(string text, string faceHtml, bool visible, double left, double top, int callbackType)
        {
            System.Console.WriteLine($"JS Editor response:" + faceHtml);
            // The editor's HTML is passed on before the visibility check, so text is kept even
            // when the editor is being hidden.
            mainWindow.RichTextToPalette(faceHtml);
            if (!visible)
            {
                // Only hides the editor; a visible response leaves it open for further editing.
                mainWindow.HideRichText();
            }
        }

        public void closeWindow()
        {
            // Input is cancelled before the editor is hidden.
            mainWindow.CancelInput();
            mainWindow.HideRichText();
        }

        public void showDevTool()
        {
            mainWindow.ShowDevTool();
        }

        public void showMessage(string str)
        {
            mainWindow.ShowMessageAsync(str, true);
        }

        public string getLang()
        {
            // Returns the "RichText" label set for the current language page as a JSON string.
            return (HtmlLanguageConfig.Language[ApplicationStatus.CurrentLanguagePage.LanguageShortCode]["RichText"].ToJsonStr());
        }
    }
}
