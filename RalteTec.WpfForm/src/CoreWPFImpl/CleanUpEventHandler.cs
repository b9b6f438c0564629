namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 美化
    /// </summary>
    /// <param name="json"></param>
    /// <param name="bondLength"></param>
    /// <param name="radian"></param>
    public delegate string CleanUpEventHandler(string json, float bondLength, float radian);
}
