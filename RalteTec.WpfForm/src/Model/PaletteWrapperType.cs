namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 画板文件类型
    /// </summary>
    public enum PaletteWrapperType
    {
        /// <summary>
        /// 画布
        /// </summary>
        FilePalette = 0,
        /// <summary>
        /// 模板画布
        /// </summary>
        TemplatePalette = 1,
        /// <summary>
        /// SUP模板画布，同画布
        /// </summary>
        SupPalette = 2,

        // Name the tab code uses for the drawing palette
        StructPalette = FilePalette,
    }
}
