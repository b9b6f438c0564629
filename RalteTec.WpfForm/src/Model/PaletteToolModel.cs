/*
 * Pairs a tool name with its parameter data, serialized under the JSON keys tool and param. The
 * class is internal to this assembly.
 */
namespace RalteTec.WpfForm.Model
{
    class PaletteToolModel
    {
        /// <summary>
        /// 工具名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("tool")]
        public string ToolName { get; set; }
        /// <summary>
        /// 工具属性值数据
        /// </summary>
        [Newtonsoft.Json.JsonProperty("param")]
        public string ToolParam { get; set; }
    }
}
