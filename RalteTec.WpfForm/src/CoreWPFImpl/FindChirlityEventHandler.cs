namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 获取手性位点
    /// </summary>
    /// <param name="ksjson"></param>
    public delegate string FindChirlityEventHandler(string ksjson);
}
