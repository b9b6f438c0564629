/*
 * Keeps a host whitelist in one cached manager. GetWhiteList returns a built-in list until
 * GetWhitelist has loaded one from UrlConfig.WhitelistUrl. After a reply with code 200, the cache
 * holds every returned url plus one fixed entry. KDPWhitelistModel is the shape of each returned
 * item.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.PublicClass.KDLogger;

namespace RalteTec.WpfForm.http
{
    public class KDWhitelistManager
    {
        private static KDWhitelistManager Manager;//单例不用变得
        private List<string> WhiteList = null;//缓存

        static KDWhitelistManager()
        {
            Manager = new KDWhitelistManager();
        }

        /// <summary>
        /// Returns the same instance on every call, created once by the static constructor.
        /// </summary>
        public static KDWhitelistManager CreateInstance()
        {
            return Manager;
        }

        /// <summary>
        /// 获取白名单
        /// </summary>
        public List<string> GetWhiteList()
        {
            if (WhiteList == null)
            {
                // A new list is built on each call, so changes that callers make to it are not
                // kept.
                return new List<string>() { "vendor-cn.example", "vendor-com.example", "parent-company.example","172.16.70.28" };
            }
            else
            {
                // The cached list itself is changed, so the extra entry is added at most once and
                // every caller shares the same list.
                if (! WhiteList.Contains("172.16.70.14"))
                {
                    WhiteList.Add("172.16.70.14");
                }
                
                return WhiteList;
            }
        }



	    /// <summary>
	    /// 获取白名单
	    /// </summary>
	    public async void GetWhitelist()
	    {
            // Being async void, callers cannot await this method or observe when it completes, and
            // GetWhiteList keeps returning the built-in list until the request ends.
            KDPApiJsonModel<List<KDPWhitelistModel>> result = null;
            try
			{
				string resp =await  GetWhitelistResponse();
				if (resp!=null&& resp.Length>0)
			    {
			        try
			        {
			            result = JsonConvert.DeserializeObject<KDPApiJsonModel<List<KDPWhitelistModel>>>(resp);
			        }
			        catch (Exception ex)
			        {
			            // A parse error is logged and leaves result null, so the cache is not
			            // replaced.
			            RalteTecLogger.Error($"Whitelist.JsonConvert.DeserializeObject:{ex.Message},{ex.Source},{ex.StackTrace}");
                    }
                    

					if (result!=null && result.code == 200)
					{
						// A fresh list replaces the cache, so a reload drops the entries of any
						// earlier load.
						WhiteList = new List<string>();
						foreach (var item in result.data)
						{
							WhiteList.Add(item.url);
						}

						WhiteList.Add("172.16.70.28");
					}
				} 
			}
			catch (Exception ex)
			{
				RalteTecLogger.Error($"Whitelist.Http:{ex.Message},{ex.Source},{ex.StackTrace}");
			} 
		}

		public static async Task<string> GetWhitelistResponse()
        {
            try
            {
	            // The body is returned whatever the status code. Null comes back on a null
	            // response or any exception, which GetWhitelist treats as no data.
	            var response = await HttpHelper.GetAsyncFormUrl(UrlConfig.WhitelistUrl);
	            if (response==null)
	            {
	                return null;
	            }
                var content = await response.Content.ReadAsStringAsync(); 
                return content;
             
            }
            catch (Exception ex)
            {
                return null;
            }
           
        }
    }

    /// <summary>
    /// 白名单请求API返回数据
    /// </summary>
    public class KDPWhitelistModel
    {
        public int id { get; set; }
        /// <summary>
        /// ip 地址
        /// </summary>
        public string url { get; set; }

        public int state { get; set; }
    }

}
