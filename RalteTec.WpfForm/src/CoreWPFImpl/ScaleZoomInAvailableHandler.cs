namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 是否能够进行放大操作
    /// </summary>
    /// <param name="available"></param>
    public delegate void ScaleZoomInAvailableHandler(bool available);
}
