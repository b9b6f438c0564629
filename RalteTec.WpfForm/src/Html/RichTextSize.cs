namespace RalteTec.WpfForm.Html
{
    /// <summary>
    /// The size is text, while the two ratios scale the base size for super and subscripts.
    /// </summary>
    public struct RichTextSize
    {
        /// <summary>
        /// 默认字体大小
        /// </summary>
        public const string DefaultFontSize = "10";
        /// <summary>
        /// 上下标正常比例
        /// </summary>
        public const float supPercent = 0.5f;
        /// <summary>
        /// 上下表的下标比例
        /// </summary>
        public const float subPercent = 0.3f;
    }
}
