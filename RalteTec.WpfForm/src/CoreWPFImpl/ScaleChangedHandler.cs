namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 比例改变代理
    /// </summary>
    /// <param name="scaleValue"></param>
    public delegate void ScaleChangedHandler(float scaleValue);
}
