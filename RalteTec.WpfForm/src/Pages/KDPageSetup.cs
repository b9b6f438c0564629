using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RalteTec.WpfForm.Pages
{
    /// <summary>
    /// 选择纸张：shows the system page-setup dialog filled from a fixed-size page; on OK the chosen
    /// paper, orientation and margins come back through PageSettingChanged as a new KDPageModel.
    /// The dialog works in hundredths of an inch, the model in centimetres.
    /// </summary>
    public class KDPageSetup
    {
        private readonly KDPageModel pageModel;

        public event Action<KDPageModel> PageSettingChanged;

        public KDPageSetup(KDPageModel pageModel)
        {
            this.pageModel = pageModel;
        }

        public void PageSetup()
        {
            var settings = new PageSettings
            {
                Landscape = pageModel.LandScape,
                PaperSize = new PaperSize(pageModel.PageName, ToHundredthInch(pageModel.Width), ToHundredthInch(pageModel.Height)) { RawKind = pageModel.RawId },
                Margins = new Margins(ToHundredthInch(pageModel.LeftPadding), ToHundredthInch(pageModel.RightPadding),
                    ToHundredthInch(pageModel.TopPadding), ToHundredthInch(pageModel.BottomPadding))
            };
            // EnableMetric makes the dialog show and return the margins in the right unit on a
            // metric system.
            using (var dialog = new PageSetupDialog { PageSettings = settings, EnableMetric = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            var paper = settings.PaperSize;
            PageSettingChanged?.Invoke(new KDPageModel
            {
                Infinite = false,
                Width = ToCm(paper.Width),
                Height = ToCm(paper.Height),
                LeftPadding = ToCm(settings.Margins.Left),
                RightPadding = ToCm(settings.Margins.Right),
                TopPadding = ToCm(settings.Margins.Top),
                BottomPadding = ToCm(settings.Margins.Bottom),
                LandScape = settings.Landscape,
                PageName = paper.PaperName,
                RawId = paper.RawKind
            });
        }

        private static int ToHundredthInch(double cm)
        {
            return (int)Math.Round(cm / 2.54 * 100);
        }

        private static double ToCm(int hundredthInch)
        {
            return Math.Round(hundredthInch * 2.54 / 100, 3);
        }
    }
}
