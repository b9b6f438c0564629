namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 表示是否能够进行缩小操作
    /// </summary>
    /// <param name="available"></param>
    public delegate void ScaleZoomOutAvailableHandler(bool available);
}
