namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// 模板分区
    /// </summary>
    public class KDTempSectionModel
    {
        /// <summary>
        /// 分组区自增ID列
        /// </summary>
        public int rowid { get; set; }
        /// <summary>
        /// 此分组的名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 分组区类型[0最近, 1图色,2分析, 3磁图, 4生物, 5CD, 6小图]
        /// </summary>
        public int section { get; set; }
    }

}
