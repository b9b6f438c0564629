/*
 * Calls the server's work-group endpoints and keeps one local flag file. GetUserGroupList fetches
 * the group list. GetUserIsVisited and AddCheckUserVisited post the same body, the account uuid
 * from UserAccountMemoryHelper plus ModuleState, to two different addresses. SaveManagerPop and
 * IsReadManagerPop track the managerListCard popup in a local file without any request.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.http;
using RalteTec.WpfForm.Model;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalteTec.WpfForm.Logic
{
    public class WorkComponyLogic
    {
        /// <summary>
        /// 获取我的--工作企业列表
        /// </summary>
        public static async Task<(HttpResponse, NetBean<List<UserGroupModel>>)> GetUserGroupList()
        {
            // A plain GET with no body; the list is returned as is and is not written to the group
            // file.
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.Method = HttpMethod.Get;
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<List<UserGroupModel>>>(UrlConfig.GetUserGroupsList, httpRequest, null);
            return (httpResponse, netBean);
        }

        /// <summary>
        /// 检测用户是否已经点击顶部企业弹窗的managerListCard
        /// </summary>
        /// <returns></returns>
        public static async Task<(HttpResponse, NetBean<bool>)> GetUserIsVisited()
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            UserAccountModel userAccountModel = UserAccountMemoryHelper.GetUserAccount();
            // When no account is cached or stored, UUID is sent as an empty string rather than
            // left out.
            if (userAccountModel == null)
            {
                httpRequest.AddBodyParam("UUID", "");  
            }
            else
            {
                httpRequest.AddBodyParam("UUID", userAccountModel.uuid);
            }
            // ModuleState is fixed at 1 both here and in AddCheckUserVisited, so the two requests
            // carry the same value.
            httpRequest.AddBodyParam("ModuleState", 1);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<bool>>(UrlConfig.GetUserIsVisited, httpRequest, null);
            return (httpResponse, netBean);
        }


        public static async Task<(HttpResponse, NetBean<Dictionary<string,object>>)> AddCheckUserVisited()
        {
            RequestParams httpRequest = HttpManager.GetRequestParams();
            httpRequest.asJsonContent = true;
            UserAccountModel userAccountModel = UserAccountMemoryHelper.GetUserAccount();
            // As in GetUserIsVisited, an empty UUID is sent when no account is held in
            // memory.
            httpRequest.AddBodyParam("UUID", userAccountModel == null ? "" : userAccountModel.uuid);        
            httpRequest.AddBodyParam("ModuleState", 1);
            var (httpResponse, netBean) = await HttpManager.HttpRequest<NetBean<Dictionary<string,object>>>(UrlConfig.AddCheckUserVisited, httpRequest, null);
            return (httpResponse, netBean);
        }


        /// <summary>
        /// 保存用户已经点击顶部企业弹窗的managerListCard
        /// </summary>
        public static void SaveManagerPop()
        {
            string text = "1";
            // Writes the single character 1, the only content IsReadManagerPop accepts as true.
            TextFileHelper.WriteFile(PathConfig.CompManagerPopPath, text);
        }

        /// <summary>
        /// 读取用户是否已经点击顶部企业弹窗的managerListCard
        /// </summary>
        public static bool IsReadManagerPop()
        {
            string getContent = TextFileHelper.ReadFile(PathConfig.CompManagerPopPath);
            if (!string.IsNullOrEmpty(getContent))
            {
                // Compares the text exactly as ReadFile returns it, so any other content reads as
                // false, and so does a missing or empty file.
                if (getContent == "1")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
