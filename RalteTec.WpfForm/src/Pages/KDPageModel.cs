using RalteTec.WpfForm.HelpToolClass;

namespace RalteTec.WpfForm.Pages
{
    /// <summary>
    /// 页面设置：尺寸和边距单位为厘米；横向时Height为水平方向，Width为竖直方向。
    /// RawId为纸张编号，256及以上为自定义尺寸
    /// </summary>
    public class KDPageModel
    {
        public bool Infinite { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double LeftPadding { get; set; }

        public double RightPadding { get; set; }

        public double TopPadding { get; set; }

        public double BottomPadding { get; set; }

        public bool LandScape { get; set; }

        public string PageName { get; set; }

        public int RawId { get; set; }

        /// <summary>
        /// One-inch margins on all sides; RawId 9 is the A4 paper kind in System.Drawing.Printing.
        /// </summary>
        public static KDPageModel A4Page()
        {
            return new KDPageModel
            {
                Infinite = false,
                Width = 21.0,
                Height = 29.7,
                LeftPadding = 2.54,
                RightPadding = 2.54,
                TopPadding = 2.54,
                BottomPadding = 2.54,
                LandScape = false,
                PageName = "A4",
                RawId = 9
            };
        }

        public static KDPageModel InfinitePage()
        {
            // Keeps the A4 size and margins, so they remain defined alongside Infinite.
            var page = A4Page();
            page.Infinite = true;
            return page;
        }

        /// <summary>
        /// 页面水平方向的像素宽度（96 dpi）
        /// </summary>
        public double GetPXWidth()
        {
            // Landscape swaps the sides: an A4 page in landscape is 29.7 cm across.
            return DensityTool.cm2pt(LandScape ? Height : Width);
        }

        public double GetPXHeight()
        {
            return DensityTool.cm2pt(LandScape ? Width : Height);
        }
    }
}
