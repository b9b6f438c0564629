namespace RalteTec.WpfForm.Html
{
    /// <summary>
    /// Draw types are kept as numeric strings, from "0" to "4", and must match the matching enum
    /// values.
    /// </summary>
    public struct RichTextDrawType
    {
        /// <summary>
        /// 0 表示正常文本
        /// </summary>
        public const string Default = "0";
        /// <summary>
        /// 1 表示sub 下标
        /// </summary>
        public const string Sub = "1";
        /// <summary>
        /// 2 表示sup 上标
        /// </summary>
        public const string Super = "2";
        /// <summary>
        /// 3 表示ChemText
        /// </summary>
        public const string ChemText = "3";
        /// <summary>
        /// 4 表示ChemSub  数字使用特定字体
        /// </summary>
        public const string ChemSub = "4";
    }
}
