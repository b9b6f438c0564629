namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 根据文档固有名称改变工具
    /// </summary>
    /// <param name="toolName">文档固有工具名称</param>
    /// <param name="param">可能的参数，一般为设置</param>
    public delegate void PaletteToolChangedHandler(string toolName, string param);
}
