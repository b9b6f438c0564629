namespace RalteTec.WpfForm.CoreWPFImpl
{
    /// <summary>
    /// 获取模板的Json字符串
    /// </summary>
    /// <param name="rowid"></param>
    /// <returns></returns>
    public delegate string GetSupContentJsonByRowId(int rowid);
}
