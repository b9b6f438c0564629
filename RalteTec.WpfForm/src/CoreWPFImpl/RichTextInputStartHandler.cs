namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 文本输入开始
    /// </summary>
    public delegate void RichTextInputStartHandler(bool isNode, string faceHtml, float x, float y);

}
