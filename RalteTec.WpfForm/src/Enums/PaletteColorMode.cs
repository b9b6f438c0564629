namespace RalteTec.WpfForm.Enums
{
    /// <summary>
    /// 颜色模式
    /// </summary>
    public enum PaletteColorMode
    {
        /// <summary>
        /// 彩绘
        /// </summary>
        Color = 0,
        /// <summary>
        /// 墨涵
        /// </summary>
        Black = 1
    }
}
