namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// supProtocol解析
    /// 原代码中的SupParse
    /// </summary>
    /// <param name="protocolContent"></param>
    /// <returns></returns>
    public delegate string SUPContentParseEventHandler(string protocolContent);

}
