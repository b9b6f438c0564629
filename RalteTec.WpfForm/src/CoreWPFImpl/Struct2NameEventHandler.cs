namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 结构转名称
    /// </summary>
    /// <param name="kdJson"></param>
    public delegate void Struct2NameEventHandler(string kdJson);
}
