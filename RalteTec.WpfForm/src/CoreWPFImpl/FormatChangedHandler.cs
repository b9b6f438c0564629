namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 化学式的格式上有差异的化学式转换解析代理
    /// </summary>
    /// <param name="format"></param>
    public delegate void FormatChangedHandler(string format);
}
