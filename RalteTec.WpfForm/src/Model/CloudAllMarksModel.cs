/*
 * Maps a mark entry's JSON keys id, mark and referCount onto clearer property names.
 */
using Newtonsoft.Json;

namespace RalteTec.WpfForm.Model
{
    public class CloudAllMarksModel
    {
        [JsonProperty("id")]
        public long MarkID { get; set; }
        [JsonProperty("mark")]
        public string MarkContent { get; set; }
        [JsonProperty("referCount")]
        public int RefNumber { get; set; } = 0;
    }
}
