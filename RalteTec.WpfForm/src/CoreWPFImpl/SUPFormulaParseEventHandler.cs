namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 获取模板的Json根据公式名称表示
    /// </summary>
    /// <param name="formula"></param>
    /// <returns></returns>
    public delegate string SUPFormulaParseEventHandler(string formula);

}
