using System.Collections.Generic;

namespace RalteTec.WpfForm.Config
{
    public static class SupportedFileTypeExtentions
    {
        /// <summary>
        /// RalteTec文件
        /// </summary>
        public const string KingFile = ".king";
        /// <summary>
        /// mol文件
        /// </summary>
        public const string MolFile = ".mol";
        /// <summary>
        /// cdx文件
        /// </summary>
        public const string CdxFile = ".cdx";
        /// <summary>
        /// kdx文件
        /// </summary>
        public const string KdxFile = ".kdx";

        /// <summary>
        /// kdx文件
        ///非结构化，非化学式的图片，kdx文件
        /// </summary>
        public const string KdxoFile = ".kdxo";
        /// <summary>
        /// jpg图片
        /// </summary>
        public const string JpgFile = ".jpg";
        /// <summary>
        /// jpeg图片
        /// </summary>
        public const string JpegFile = ".jpeg";
        /// <summary>
        /// png图片
        /// </summary>
        public const string PngFile = ".png";
        /// <summary>
        /// svg图片
        /// </summary>
        public const string SvgFile = ".svg";
        /// <summary>
        /// bmp图片
        /// </summary>
        public const string BmpFile = ".bmp"; 
        /// <summary>
        /// tif图片
        /// </summary>
        public const string TifFile = ".tif";
        /// <summary>
        /// tiff图片
        /// </summary>
        public const string TiffFile = ".tiff";
        /// <summary>
        /// emf矢量图片
        /// </summary>
        public const string EmfFile = ".emf";

        /// <summary>
        /// 支持直接读取的文件类型
        /// </summary>
        public static List<string> SuportedFileTypeList
        {
            // A new list is built on every access, so callers may change their copy freely.
            get
            {
                // Only these four types are read directly. Images, .kdxo and .emf are absent.
                return new List<string>
                {
                    KingFile,
                    MolFile,
                    CdxFile,
                    KdxFile,
                };
            }
        }
    }
}
