namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 选择的多行文本改变代理，可能是安装的OLE的变化
    /// </summary>
    public delegate void OLEChangedHandler(bool isEmpty);

}
