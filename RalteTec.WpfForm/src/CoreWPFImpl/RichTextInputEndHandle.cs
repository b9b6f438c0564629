namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 文本输入完毕
    /// </summary>
    /// <param name="hide"></param>
    /// <returns></returns>
    public delegate string RichTextInputEndHandle(bool hide);

}
