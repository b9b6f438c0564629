namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 根据svg的路径获得一个png的路径
    /// </summary>
    /// <param name="svgPath"></param>
    /// <returns></returns>
    public delegate string GetPngPathForSVGPath(string svgPath,float width, float height);
}
