using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// 文件类型标签的背景色，键为不带点的扩展名（不区分大小写）
    /// </summary>
    public static class FileTypePairColorConfig
    {
        public static readonly Dictionary<string, Brush> FileTypeColorPairDic = new Dictionary<string, Brush>(StringComparer.OrdinalIgnoreCase)
        {
            { "KING", Frozen(0x2F, 0x80, 0xED) },
            { "MOL", Frozen(0x27, 0xAE, 0x60) },
            { "CDX", Frozen(0xEB, 0x57, 0x57) },
            { "KDX", Frozen(0xF2, 0x99, 0x4A) },
        };

        /// <summary>
        /// A frozen brush can be shared across threads and skips change tracking, which suits a
        /// static dictionary read from anywhere.
        /// </summary>
        private static Brush Frozen(byte r, byte g, byte b)
        {
            var brush = new SolidColorBrush(Color.FromRgb(r, g, b));
            brush.Freeze();
            return brush;
        }
    }
}
