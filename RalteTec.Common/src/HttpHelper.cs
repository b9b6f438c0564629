using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalteTec.Common
{
    /// <summary>
    /// 不带公共请求头的简单HTTP请求
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// One client is shared by all calls. It keeps the default timeout of 100 s.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public static Task<HttpResponseMessage> GetAsyncFormUrl(string url)
        {
            // A non-success status does not throw, so callers check the response.
            return client.GetAsync(url);
        }

        public static Task<HttpResponseMessage> PostAsyncFormUrlEncodedContent(string url, List<KeyValuePair<string, string>> nameValueCollection)
        {
            // Sent as an application/x-www-form-urlencoded body.
            return client.PostAsync(url, new FormUrlEncodedContent(nameValueCollection));
        }

        public static void DownloadFile(string url, string fileName)
        {
            using (var webClient = new WebClient())
            {
                // Blocks the calling thread and overwrites an existing file.
                webClient.DownloadFile(url, fileName);
            }
        }
    }
}
