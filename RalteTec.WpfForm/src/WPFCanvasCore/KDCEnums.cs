namespace RalteTec.WpfForm.WPFCanvasCore
{
    /// <summary>
    /// 对齐类型
    /// </summary>
    public enum KDCAlign
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        Left = 1,
        /// <summary>
        /// 右对齐
        /// </summary>
        Right = 2,
        /// <summary>
        /// 居中
        /// </summary>
        Center = 3,
        /// <summary>
        /// 分散对齐
        /// </summary>
        Fill = 4
    }

    /// <summary>
    /// 绘制类型
    /// </summary>
    public enum KDCDrawType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,
        /// <summary>
        /// 下标
        /// </summary>
        SUB = 1,
        /// <summary>
        /// 上标
        /// </summary>
        SUP = 2,
        /// <summary>
        /// 化学文本
        /// </summary>
        ChemText = 3,
        /// <summary>
        /// 化学数字
        /// </summary>
        ChemNum = 4
    }

    /// <summary>
    /// 字体样式枚举
    /// </summary>
    public enum KDCFontStyle
    {
        /// <summary>
        /// 默认正常
        /// </summary>
        Default = 1,
        /// <summary>
        /// 粗体
        /// </summary>
        Bold = 2,
        /// <summary>
        /// 斜体
        /// </summary>
        Italic = 3,
        /// <summary>
        /// 粗斜体
        /// </summary>
        BoldAndItalic = 4
    }
}
