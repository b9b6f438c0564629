using System;
using SharpVectors.Converters;

namespace RalteTec.WpfForm.PublicClass
{
    public static partial class HelpTool
    {
        /// <summary>
        /// 菜单图标（SVG资源）
        /// </summary>
        public static SvgViewbox GetPaletteSvgView(string path)
        {
            // The path must be relative; every icon gets a fixed 16 × 16 size.
            return new SvgViewbox { Source = new Uri(path, UriKind.Relative), Width = 16, Height = 16 };
        }
    }
}
