namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// Parameterless yes/no query; multicast invocation keeps only the last handler's answer.
    /// </summary>
    public delegate bool KDNeedDrawMaskEventHandler();
}
