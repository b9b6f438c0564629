/*
 * Collects the parts of an HTTP request and turns them into content. Body, header and file entries
 * are kept as ordered lists of pairs, so both duplicates and order are preserved. HttpManager
 * reads the header and body pairs directly and calls GetRequestContent for non-GET requests. That
 * method picks JSON text, multipart form data or a URL-encoded form, in that priority.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace RalteTec.WpfForm.http
{
    public class RequestParams
    {
        public String bodyContent { get; set; }

        public bool asJsonContent { get; set; }

        /// <summary>
        /// POST unless set; GET makes GetRequestContent return null.
        /// </summary>
        private HttpMethod method = HttpMethod.Post;

        private List<KeyValuePair<string, string>> bodyParams = new List<KeyValuePair<string, string>>();
        private List<KeyValuePair<string, string>> headerParams = new List<KeyValuePair<string, string>>();
        private List<KeyValuePair<string, string>> fileParams = new List<KeyValuePair<string, string>>();

        public HttpMethod Method
        {
            get { return method; }
            set { method = value; }
        }

        public void AddBodyParam(String name, string value)
        {
            bodyParams.Add(new KeyValuePair<string, string>(name, value));
        }

        public void AddBodyParam(String name, object value)
        {
            // The value is stored through ToString, so a null value throws NullReferenceException
            // here.
            bodyParams.Add(new KeyValuePair<string, string>(name, value.ToString()));
        }

        public void AddFileParam(String name, String value)
        {
            fileParams.Add(new KeyValuePair<string, string>(name, value));
        }

        public void AddHeadParam(String name, String value)
        {
            headerParams.Add(new KeyValuePair<string, string>(name, value));
        }

        public void AddHeadParams(List<KeyValuePair<string, string>> headers)
        {
            headerParams.AddRange(headers);
        }


        /// <summary>
        /// Returns the live list, so changes the caller makes to it affect the request.
        /// </summary>
        public List<KeyValuePair<string, string>> GetHeadParams()
        {
            return headerParams;
        }

        public List<KeyValuePair<string, string>> GetFileParams()
        {
            return fileParams;
        }

        public List<KeyValuePair<string, string>> GetBodyParams()
        {
            return bodyParams;
        }

        private void checkBodyParams()
        {
            // When asJsonContent is set, the JSON built from body params overwrites any
            // bodyContent set by hand. With no body params it becomes "", and the JSON branch is
            // then skipped.
            if (asJsonContent)
            {
                bodyContent = GetStringContentValue();
            }
        }

        private string GetStringContentValue()
        {
            // Example: pairs (a, 1) and (b, x) give {"a":"1","b":"x"}; every value is written as a
            // JSON string.
            if (bodyParams.Count == 0)
            {
                return "";
            }

            StringWriter stringWriter = new StringWriter();
            using (JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                foreach (KeyValuePair<string, string> bodyParam in bodyParams)
                {
                    jsonWriter.WritePropertyName(bodyParam.Key);
                    jsonWriter.WriteValue(bodyParam.Value);
                }

                jsonWriter.WriteEndObject();
                jsonWriter.Flush();
            }

            return stringWriter.GetStringBuilder().ToString();
        }

        public HttpContent GetRequestContent()
        {
            HttpContent httpContent = null;
            // Runs before the GET check, so bodyContent is rewritten even for GET.
            checkBodyParams();
            if (Method == HttpMethod.Get)
            {
                return httpContent;
            }

            // Text in bodyContent is always labelled application/json with UTF-8, whether or not
            // it was built from body params.
            if (!string.IsNullOrEmpty(bodyContent))
            {
                httpContent = new StringContent(bodyContent);
                MediaTypeHeaderValue JSONHeaderValue = MediaTypeHeaderValue.Parse("application/json");
                JSONHeaderValue.CharSet = "utf-8";
                httpContent.Headers.ContentType = JSONHeaderValue;
            }
            else if (fileParams.Count > 0)
            {
                MultipartFormDataContent formContent = new MultipartFormDataContent();

                foreach (KeyValuePair<string, string> fileParam in GetFileParams())
                {
                    // Missing files are skipped. Each file that exists is read fully into memory
                    // as a part named by its key, with the file name attached.
                    if (File.Exists(fileParam.Value))
                    {
                        using (File.OpenRead(fileParam.Value))
                        {
                            var fileName = Path.GetFileName(fileParam.Value);
                            formContent.Add(new ByteArrayContent(File.ReadAllBytes(fileParam.Value)), fileParam.Key, fileName);
                        }
                    }

                }

                foreach (KeyValuePair<string, string> bodyParam in bodyParams)
                {
                    // Plain body params travel as UTF-8 parts beside the files.
                    formContent.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(bodyParam.Value)), bodyParam.Key);
                }

                httpContent = formContent;
            }
            else
            {
                // With no text and no files, body params are URL-encoded; an empty list gives an
                // empty form body.
                httpContent = new FormUrlEncodedContent(bodyParams);
            }

            return httpContent;
        }
    }
}
