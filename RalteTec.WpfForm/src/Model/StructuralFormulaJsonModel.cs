namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Uses the JSON key "Kid", while StructuralFormulaJsonModel writes "kid"; serialization keeps
    /// that case exactly.
    /// </summary>
    public class StructuralFormulaCoreModel
    {
        /// <summary>
        /// 分子量,电荷,自由基 集合 的id值
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Kid")]
        public string Kid { get; set; }
        /// <summary>
        /// 化学式
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
    }
    /// <summary>
    /// 原子数、化学键、电子、坐标信息
    /// </summary>
    public class StructuralFormulaJsonModel
    {
        /// <summary>
        /// 分子量,电荷,自由基 集合 的id值
        /// </summary>
        [Newtonsoft.Json.JsonProperty("kid")]
        public string Kid { get; set; }
        /// <summary>
        /// 结构
        /// </summary>
        [Newtonsoft.Json.JsonProperty("json")]
        public string Json { get; set; }

        /// <summary>
        /// 重写ToString方法 ，返回完整的Json数据
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Inserts Kid and Json unquoted, so both must already be JSON values. For example, Kid
            // "5" and Json "{}" give {"kid":5, "json":{}}.
            return "{\"kid\":" + Kid + ", \"json\":" + Json + "}";
        }
    }
}
