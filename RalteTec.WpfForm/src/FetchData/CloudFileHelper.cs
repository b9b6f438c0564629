/*
 * Downloads a cloud file by its id to a local path, then reads that saved file back and returns
 * its whole content as a byte array. The file at fileName stays on disk after the call.
 */
using System.IO;
using System.Net.Http;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using Newtonsoft.Json;

namespace RalteTec.WpfForm.FetchData
{
    /// <summary>
    /// 云素材管理类
    /// </summary>
    public static class CloudFileHelper
    {
        /// <summary>
        /// 下载素材
        /// </summary>
        /// <param name="fileOssId"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static byte[] DownloadCloudChemPicture(string fileOssId, string fileName)
        {
            // The download must finish writing fileName before it is reopened below, because the
            // returned bytes come from that local copy and not from the response.
            HttpHelper.DownloadFile(string.Format(UrlConfig.CloudImageDownloadUrl,fileOssId ),fileName);
            
            // The file is copied in 2048-byte chunks; a 5000-byte file takes reads of 2048, 2048
            // and 904 bytes, then a read of 0 ends the loop.
            int buffersize = 1024 * 2;
            byte[] buffer = new byte[buffersize];
            int currentBytesRead = 0;
            MemoryStream downloadStream = new MemoryStream();

            using (FileStream responseStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // A stream that cannot seek skips the copy, so an empty array is returned.
                if (responseStream.CanSeek)
                {
                    responseStream.Position = 0;
                    int bytesRead = responseStream.Read(buffer, 0, buffersize);
                    while (bytesRead > 0)
                    {
                        downloadStream.Write(buffer, 0, bytesRead);
                        currentBytesRead += bytesRead;
                        bytesRead = responseStream.Read(buffer, 0, buffersize);
                    }
                }
            }

            return downloadStream.ToArray();
        }
    }
}
