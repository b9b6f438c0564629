/*
 * Builds two requests to the cloud service through HttpManager and returns both the raw
 * HttpResponse and the parsed NetBean, leaving any success checks to the caller. The
 * duplicate-name lookup sends a JSON body of the form {"fileNameList":[...]}. The marks request is
 * switched to GET with asJsonContent set and has no body.
 */
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using System;

namespace RalteTec.WpfForm.Logic
{
    class CloudFileResultHelper
    {
        public async static Task<(HttpResponse  , NetBean<List<CloudFileItemModel>>)> GetRepeatFileInfomationListByFileNameReslut(List<string> fileNameList)
        {
            // Method and content flags keep whatever GetRequestParams returns; only the body is
            // set here.
            RequestParams requestParams = HttpManager.GetRequestParams();
         
            StringWriter sw = new StringWriter();


            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("fileNameList");
                writer.WriteStartArray();
                // Names are written in list order, and an empty list gives an empty array; a null
                // list throws in the foreach.
                foreach (string fileName in fileNameList)
                {
                    writer.WriteValue(fileName);
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
                writer.Flush();
            }

   
            // Read after the using block, once the writer has flushed the closed object into the
            // StringWriter.
            string bodyContent = sw.GetStringBuilder().ToString();
            requestParams.bodyContent = bodyContent;


            NetBean<List<CloudFileItemModel>> netBean;
            HttpResponse httpResponse;
            (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<List<CloudFileItemModel>>>(
        UrlConfig.GetRepeatFileInfomationByFileNameUrl, requestParams);
            return (httpResponse, netBean);
        }



        #region
        public async static Task<(HttpResponse, NetBean<List<CloudAllMarksModel>>)> GetAllMarks()
        {
            RequestParams requestParams = HttpManager.GetRequestParams();
            requestParams.Method = HttpMethod.Get;
            requestParams.asJsonContent = true;
            HttpResponse  httpResponse;
            NetBean<List<CloudAllMarksModel>> result;
            (httpResponse, result) = await HttpManager.HttpRequest<NetBean<List<CloudAllMarksModel>>>(
        UrlConfig.GetAllMarksUrl, requestParams);
            return (httpResponse, result);
        }
        #endregion 
    }

   
    
}
