namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 界面语言，编号与RalteTec.Config.LanguageCode相同
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 is not a member.
        /// </summary>
        Chinese = 1,
        English = 2
    }

    /// <summary>
    /// 界面语言区域，编号与RalteTec.Config.LanguageCode相同
    /// </summary>
    public enum LanguageArea
    {
        Cn = 1,
        En = 2
    }
}
