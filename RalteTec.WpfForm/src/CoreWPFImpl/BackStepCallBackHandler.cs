namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 舞台回调代理
    /// </summary>
    /// <param name="available"></param>
    public delegate void BackStepCallBackHandler(bool available);
}
