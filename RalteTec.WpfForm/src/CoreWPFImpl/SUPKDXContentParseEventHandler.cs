namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 获取SUPKDXContent的内容
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public delegate string SUPKDXContentParseEventHandler(string filePath);

}
