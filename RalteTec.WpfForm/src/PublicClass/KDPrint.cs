using RalteTec.WpfForm.HelpToolClass;
using RalteTec.WpfForm.Pages;
using RalteTec.WpfForm.WPFCanvasCore;
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// Prints the drawing of a palette on the paper of its page model, scaled to fit the
    /// printable area.
    /// </summary>
    public class KDPrint
    {
        public void Print(PaletteWrapper palette, Window owner)
        {
            FrameworkElement canvas = palette.ActualDrawCanvas;
            // A canvas that has not been laid out has no size and prints nothing.
            if (canvas == null || canvas.ActualWidth <= 0 || canvas.ActualHeight <= 0)
            {
                return;
            }
            var dialog = new PrintDialog();
            KDPageModel page = palette.PageDrawingImpl.GetPageModel();
            // An infinite page leaves the printer's default paper and orientation.
            if (page != null && !page.Infinite)
            {
                dialog.PrintTicket.PageOrientation = page.LandScape ? PageOrientation.Landscape : PageOrientation.Portrait;
                // The page is measured in cm and converted to points for the ticket.
                dialog.PrintTicket.PageMediaSize = new PageMediaSize(DensityTool.cm2pt(page.Width), DensityTool.cm2pt(page.Height));
            }
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            // The smaller ratio fits both sides, e.g. printable 700 × 1000 with a canvas of 1400 ×
            // 1000 gives 0.5, so the print is 700 × 500.
            double scale = Math.Min(dialog.PrintableAreaWidth / canvas.ActualWidth, dialog.PrintableAreaHeight / canvas.ActualHeight);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(canvas) { Stretch = Stretch.Uniform }, null,
                    new Rect(0, 0, canvas.ActualWidth * scale, canvas.ActualHeight * scale));
            }
            // A null title becomes an empty job description.
            dialog.PrintVisual(visual, palette.Title ?? "");
        }
    }
}
