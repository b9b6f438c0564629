namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Pairs a name with its structure JSON; both are raw strings.
    /// </summary>
    public class NameToStructCoreModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Json数据
        /// </summary>
        public string json { get; set; }
    }
}
