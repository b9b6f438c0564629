/*
 * Builds the device, user and query data sent to the service and runs the requests themselves.
 * InitDefaultHeadParams assembles a fresh header set on each call, and GetRequestParams loads it
 * into a new RequestParams. FormateUrl, GetWebDeviceData and GetWebUserData supply the same kind
 * of data for URLs and web pages. HttpRequest turns a RequestParams into an HttpRequestMessage,
 * sends it with a new HttpClient, and deserializes a 200 reply into T; LoginStatus then logs the
 * user out if the body reports code 401. Errors from sending and parsing are caught and reported
 * through the returned HttpResponse.
 */
using RalteTec.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Handlers;
using System.Threading.Tasks;
using System.Windows;
using System.Web;
using Newtonsoft.Json; 
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.PublicClass.KDLogger;

namespace RalteTec.WpfForm.http
{
    public class HttpManager
    {
        private static readonly string PARAMS_EMPTY = "-";



        private static Dictionary<string, string> DefaultHeaders = new Dictionary<string, string>
        {
            {"netType", PARAMS_EMPTY},
            {"gprsType", PARAMS_EMPTY},
            {"appVersion", PARAMS_EMPTY},
            {"channel", PARAMS_EMPTY},
            {"apiVersion", PARAMS_EMPTY},
            {"udid", PARAMS_EMPTY},
            {"timestamp", PARAMS_EMPTY},
            {"noncestr", PARAMS_EMPTY},
            {"lang", "en-us"}
        };

        /// <summary>
        /// Built anew on each call so timestamp and noncestr differ per request. An empty udid or
        /// token becomes "-", so each header carries a value.
        /// </summary>
        private static Dictionary<string, string> InitDefaultHeadParams()
        {
            
            string udid = APPUtils.GetUUID();
            if (String.IsNullOrEmpty(udid))
            {
                udid = PARAMS_EMPTY;
            }
            // ToLocalTime treats the unspecified-kind epoch as UTC, so the difference from the
            // local Now is the number of milliseconds since the Unix epoch.
            DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long t1 = (long) (DateTime.Now - start).TotalMilliseconds;
            var t2 = t1.ToString();
            var token = (UserAccountMemoryHelper.GetToken());
            if (String.IsNullOrEmpty(token))
            {
                token = PARAMS_EMPTY;
            }

            ViewModel.PCInformation pCInformation = new ViewModel.PCInformation();
            // oldudid comes from PCInformation.GetMacAddress and is sent beside the udid from
            // APPUtils.
            string oldudid = pCInformation.GetMacAddress();
            Dictionary<string, string> kdpDefaultParams = new Dictionary<string, string>
            {
                { "platform", "0"},
                { "platformType", "0"},
                { "VersionType", VersionConfig.GetHeadVersionType() },
                { "platformVersion", Environment.OSVersion.Version.ToString()},
                { "platformSystem", GetPlatformSystem()},
                { "deviceBrand", GetDeviceBrand()},
                { "deviceModel", GetDeviceModel()},
                { "netType", "0"},
                { "gprsType",PARAMS_EMPTY},
                {"appVersion", APPUtils.GetAppVersion()},
                { "channel", PARAMS_EMPTY},
                { "apiVersion", PARAMS_EMPTY},
                {"udid", udid},
                {"timestamp", t2 },
                {"noncestr", Guid.NewGuid().ToString("N") },
                {"lang",LanguageConfigHelper.GetAppLanguage()},
                {"token", token},
                {"oldudid", oldudid},
            }; 
            
            return kdpDefaultParams;
        }
        
        private static string GetDeviceBrand()
        {
            
            // Encoding "pc" leaves it unchanged; GetDeviceModel returns the same value.
            return HttpUtility.UrlEncode("pc",System.Text.Encoding.UTF8) ;
        }

        private static string GetDeviceModel()
        {
            
             return HttpUtility.UrlEncode("pc", System.Text.Encoding.UTF8);
        }
        private static string GetPlatformSystem()
        {
            return  PARAMS_EMPTY;
        }

        private static List<KeyValuePair<string, string>> GetDefaultHeadParams()
        {
            List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
            // Flattened to a list because RequestParams keeps headers as ordered pairs.
            headers.AddRange(InitDefaultHeadParams().ToList());
            return headers;
        }
        public static Dictionary<string,string> GetWebDeviceData()
        { 
            // Returns the same fields as the request headers, built fresh, with a new timestamp
            // and nonce.
            return InitDefaultHeadParams();
        }

        /// <summary>
        /// The token falls back to "-" as in the headers; phone and email are added only while a
        /// user account is held in memory.
        /// </summary>
        public static Dictionary<string, string> GetWebUserData()
        {
            Dictionary<string, string> postDatas = new Dictionary<string, string>();
            var token = (UserAccountMemoryHelper.GetToken());
            if (String.IsNullOrEmpty(token))
            {
                postDatas.Add("token", PARAMS_EMPTY);
            }
            else
            {
                postDatas.Add("token", token);
            }
            UserAccountModel user = UserAccountMemoryHelper.GetUserAccount();
            if (null != user)
            {
                postDatas.Add("phone", user.phone);
                postDatas.Add("email", user.eMail);
            }

            return postDatas;
        }

        public static string FormateUrl(string baseUrl, RequestParams UrlParams = null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(baseUrl);
            // After this step the builder always ends with "?", so AppVersion becomes the first
            // query parameter.
            if (!baseUrl.EndsWith("?"))
            {
                sb.Append("?");
            }

            if (baseUrl.EndsWith("?")|| sb.ToString().EndsWith("?"))
            {
                sb.Append("AppVersion=" + APPUtils.GetAppVersion());
            }
            else
            {
                sb.Append("&AppVersion=" + APPUtils.GetAppVersion());
            }

            var token = (UserAccountMemoryHelper.GetToken());
            if (!String.IsNullOrEmpty(token))
            {
                sb.Append("&token=" + token);
            }

            string uiLanguage = (LanguageConfigHelper.GetUILanguage());
            if (!String.IsNullOrEmpty(uiLanguage))
            {
                // Only a UI language equal to the numeric value of LanguageType.Chinese gives
                // zh-cn; any other value, and an empty or null one, gives en-us. Example: base
                // "api", token "abc" and a Chinese UI give
                // "api?AppVersion=<version>&token=abc&lang=zh-cn".
                if (string.Equals(uiLanguage, ((int) LanguageType.Chinese).ToString()))
                {
                    sb.Append("&lang=zh-cn");
                }
                else
                {
                    sb.Append("&lang=en-us");
                }
            }
            else
            {
                sb.Append("&lang=en-us");
            }


            if (UrlParams != null)
            {
                // Body params follow in insertion order and are appended as given, with no URL
                // encoding.
                foreach (KeyValuePair<string, string> keyValuePair in UrlParams.GetBodyParams())
                {
                    sb.Append("&" + keyValuePair.Key + "=" + keyValuePair.Value);
                }
            }

            return sb.ToString();
        }


        public static RequestParams GetRequestParams()
        {
            // The method is left at the RequestParams default, POST.
            var requestParams = new RequestParams();
            requestParams.AddHeadParams(GetDefaultHeadParams());
            return requestParams;
        }



        public static async Task<(HttpResponse, T)> HttpRequest<T>(string serverUrl, RequestParams requestParams, HttpCancelable httpCancelable = null, ProgressMessageHandler progressHandler = null)
        {
            var response = new HttpResponse();
            try
            { 
                HttpContent bodyContent = null; 
                // A null requestParams skips sending and returns IsSuccess false, a null errorMsg
                // and default T.
                if (requestParams != null)
                {
                    
                    HttpRequestMessage http_request;
                    if (requestParams.Method == HttpMethod.Get)
                    {
                        System.Text.StringBuilder sb =new System.Text.StringBuilder(serverUrl);
                        var bodyParams =requestParams.GetBodyParams();
                        
                        // For GET the body params become the query string. Example: "api" with a=1
                        // and b=2 gives "api?a=1&b=2"; a URL that already ends in "?" does not get
                        // a second one.
                        if (bodyParams.Count > 0)
                        {
                            if (!serverUrl.EndsWith("?"))
                            {
                                sb.Append("?");
                            }

                            for (int i = 0, length = bodyParams.Count; i < length; i++)
                            {
                                KeyValuePair<string, string> item = bodyParams[i];

                                if (i == 0)
                                {
                                    sb.Append(item.Key+"="+item.Value);
                                }
                                else
                                {
                                    sb.Append("&"+item.Key+"="+item.Value);
                                }
                            }
                        }

                        http_request = new HttpRequestMessage(requestParams.Method, sb.ToString());
                    }
                    else
                    {
                        // Other methods carry the body from GetRequestContent, which also applies
                        // the asJsonContent choice.
                        http_request = new HttpRequestMessage(requestParams.Method, serverUrl);
                        bodyContent = requestParams.GetRequestContent();
                        if (bodyContent != null)
                        {
                            http_request.Content = bodyContent;
                        }
                    }

                    // Headers are added with validation, so a pair whose name belongs on content,
                    // such as Content-Type, throws and ends in the general catch.
                    http_request.Headers.Clear();
                    foreach (var heaserItem in requestParams.GetHeadParams())
                    {
                        http_request.Headers.Add(heaserItem.Key, heaserItem.Value);
                    }

                    // A new client is created per call. The progress handler, when given, is
                    // placed in the client's pipeline.
                    HttpClient httpClient = progressHandler == null ? new HttpClient() : new HttpClient(progressHandler);
                    if (httpCancelable != null)
                    {
                        // The client is handed to httpCancelable before SendAsync, so it holds the
                        // client while the request runs.
                        httpCancelable.SetClient(httpClient);
                    }

                    var httpResponseMessage = await httpClient.SendAsync(http_request);

                    // Only status 200 counts as success; other 2xx codes are treated as failures.
                    if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                    {
                        var resultmsg = await httpResponseMessage.Content.ReadAsStringAsync();

                        // A body that fails to deserialize into T throws into the general catch,
                        // which sets the network error text.
                        var result = (T)JsonConvert.DeserializeObject(resultmsg, typeof(T));
                        // Runs after T is parsed and checks the body's own code field, since a 401
                        // can arrive inside a 200 reply.
                        LoginStatus(resultmsg);
                        response.IsSuccess = true;
                        return (response, result);
                    }
                    else
                    { 
                        response.IsSuccess = false;
                        response.errorMsg = NetworkErrorText();
                    }
                }
            }
            catch (OperationCanceledException opErr)
            {
                // Cancellation sets showMsg false and leaves errorMsg null, unlike the other
                // failures.
                response.IsSuccess = false;
                response.showMsg = false;
            }
            catch (Exception e)
            { 
                response.IsSuccess = false;
                response.errorMsg = NetworkErrorText();
            }
            return (response, default);
        }

        /// <summary>
        /// The interface's "network connection failed" text. A method of its own, so that
        /// HttpRequest also runs where no WPF assembly is at hand (the tests under Mono).
        /// </summary>
        private static string NetworkErrorText()
        {
            return (string)Application.Current.FindResource("loginStatusNetworkError");
        }

        /// <summary>
        /// Parses the body a second time as a bare code/message envelope. Code 401 logs the user
        /// out and rechecks login status. Empty bodies and bodies that do not parse are ignored.
        /// </summary>
        private static void LoginStatus(string msg)
        {
            if (String.IsNullOrEmpty(msg))
            {
                return;
            }

            try
            {
                var response = (ResponseMsg)JsonConvert.DeserializeObject(msg, typeof(ResponseMsg));

                if (null != response && response.code == (int)HttpStatusCode.Unauthorized)
                {
                    UserAccountMemoryHelper.LoginOut();
                    UserAccountMemoryHelper.CheckLoginStatus();
                }
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Public fields are enough for Json.NET to fill; other properties in the reply are
        /// skipped.
        /// </summary>
        class ResponseMsg
        {
            public int code;
            public string message;
        }
    }

    /// <summary>
    /// showMsg starts true and is cleared only on cancellation. errorMsg is set for non-200 replies
    /// and for exceptions other than cancellation.
    /// </summary>
    public class HttpResponse
    {
        public bool IsSuccess;
        public string errorMsg;
        public bool showMsg = true;
    }
}
