/*
 * Maps the JSON keys json, text and texthtml onto KdJson, Text and TextHtml through Json.NET's
 * JsonProperty names, so renaming the C# properties doesn't change the serialized keys.
 */
namespace RalteTec.WpfForm.Model
{
    public class ClonedDataJsonModel
    {
        /// <summary>
        /// 结构数据
        /// </summary>
        [Newtonsoft.Json.JsonProperty("json")]
        public string KdJson { get; set; }
        /// <summary>
        /// 文本
        /// </summary>
        [Newtonsoft.Json.JsonProperty("text")]
        public string Text { get; set; }
        /// <summary>
        /// html文本
        /// </summary>
        [Newtonsoft.Json.JsonProperty("texthtml")]
        public string TextHtml { get; set; }
    }
}
