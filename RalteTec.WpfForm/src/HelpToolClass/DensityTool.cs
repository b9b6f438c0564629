/*
 * Converts lengths between centimetres, inches and a unit counted at 96 per inch: cm2pt(2.54) =
 * 25.4 / 25.4 * 96 = 96, and pt2cm(96) gives back 2.54.
 */
using RalteTec.WpfForm.Logic;

namespace RalteTec.WpfForm.HelpToolClass
{
    public class DensityTool
    {
        private static int PixelsPerXLogicalInch = 96;

        public static double cm2pt(double cmVal)
        {
            return (cmVal * 10) / 25.4 * PixelsPerXLogicalInch;
        }

        public static double pt2cm(double ptVal)
        {
            return (ptVal * 25.4 / PixelsPerXLogicalInch / 10);
        }

        public static double inchi2cm(double inchi)
        {
            return inchi * 2.54;
        }

        public static double cm2inchi(double cm)
        {
            return cm / 2.54;
        }
    }
}
