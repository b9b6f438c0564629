/*
 * Holds the drawing settings used as the default format.
 */
namespace RalteTec.WpfForm.Config.FixedConfigData
{
    /// <summary>
    ///画图设置默认值
    /// </summary>
    internal class DrawSettingDataConfig
    {
        /// <summary>
        /// A single JSON object. Most numeric settings, such as fixedLength and lineWidth, are
        /// quoted strings, while chainsAngle and the font fields are bare numbers, so the reader
        /// must accept both.
        /// </summary>
        public const string RalteTecFormattValue = "{\"documentType\":1,\"fixedLength\":\"0.78\",\"spacing\":\"12\",\"lineWidth\":\"0.0312\",\"boldWidth\":\"0.0936\",\"marginWidth\":\"0.0312\",\"hashSpacing\":\"0.0624\",\"chainsAngle\":120,\"atomFontName\":\"Arial\",\"atomFontStyle\":1,\"atomFontSize\":10,\"textFontName\":\"Arial\",\"textFontStyle\":1,\"textFontSize\":10}";
    }
}
