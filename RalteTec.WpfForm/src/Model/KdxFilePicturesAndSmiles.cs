/*
 * Maps the JSON keys code, thumbnail, png and jpg onto properties through JsonProperty. The status
 * code is read as an int, and the three images as strings.
 */
namespace RalteTec.WpfForm.Model
{
    public class KdxFilePicturesAndSmiles
    {
        [Newtonsoft.Json.JsonProperty("code")]
        public int StatusCode { get; set; }
        [Newtonsoft.Json.JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }
        [Newtonsoft.Json.JsonProperty("png")]
        public string Png { get; set; }
        [Newtonsoft.Json.JsonProperty("jpg")]
        public string Jpg { get; set; }
    }
}
