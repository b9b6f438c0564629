using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalteTec.Config;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalteTec.WpfForm.HelpToolClass
{
    /// <summary>
    /// Online structure recognition: the picture is posted to UrlConfig.StructureRecognitionUrl,
    /// and the answer's data is the recognised structure in the JSON that
    /// KDDataLibUtil.TFJson2KDJson reads.
    /// </summary>
    public static class KDSRHelper
    {
        public class KDSRModel
        {
            public int Code { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Sends the image as multipart form field "file"; null when the server cannot be reached.
        /// </summary>
        public static async Task<HttpResponseMessage> GetTFData(string imagePath)
        {
            try
            {
                using (var client = new HttpClient())
                using (var content = new MultipartFormDataContent())
                {
                    var fileContent = new ByteArrayContent(File.ReadAllBytes(imagePath));
                    content.Add(fileContent, "file", Path.GetFileName(imagePath));
                    return await client.PostAsync(UrlConfig.StructureRecognitionUrl, content);
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads code and data of the answer; data is handed on as text whether the server sends
        /// it as a string or as a JSON object.
        /// </summary>
        public static KDSRModel GetTFModel(string responseContent)
        {
            JObject root = JObject.Parse(responseContent);
            JToken code = root.GetValue("code", System.StringComparison.OrdinalIgnoreCase);
            JToken data = root.GetValue("data", System.StringComparison.OrdinalIgnoreCase);
            return new KDSRModel
            {
                Code = code != null && code.Type == JTokenType.Integer ? (int)code : 0,
                Data = data == null || data.Type == JTokenType.Null ? "" : data.Type == JTokenType.String ? (string)data : data.ToString(Formatting.None)
            };
        }
    }
}
