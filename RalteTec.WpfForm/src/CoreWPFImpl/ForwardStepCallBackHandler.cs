namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 向前回调代理
    /// </summary>
    /// <param name="available"></param>
    public delegate void ForwardStepCallBackHandler(bool available);
}
