/*
 * Routes calls that arrive on a named callback object to host code, with each call identified by a
 * handler-name key and a string payload. The base class keeps a per-instance dictionary from key
 * to handler, and its subclasses return the fixed object names "kdApp" and "kdsdk". Each subclass
 * method looks up its key and, if a handler is registered, passes the payload to that handler's
 * action. If no handler is registered, the method raises its JSCallback event with the key and
 * payload, and if neither exists the call is silently dropped. Handlers must be registered with
 * AddHander before the matching call arrives.
 */
using System;
using System.Collections.Generic;

namespace RalteTec.WpfForm.CSharpControl
{
    /// <summary>
    /// 与jS数据交互 回调 对象 基类
    /// </summary>
    public abstract class CallBackBaseObject
    {
        /// <summary>
        /// Handlers by key, one dictionary per instance, so registering on one callback object has
        /// no effect on another, even when both use the same key.
        /// </summary>
        private Dictionary<string, CallBackHander.CallBackBaseHander> CallBackHander = new Dictionary<string, CallBackHander.CallBackBaseHander>();

        /// <summary>
        /// Each subclass supplies a constant name: "kdApp" or "kdsdk".
        /// </summary>
        public abstract string GetCallBackObjectName();


        /// <summary>
        /// A null handler is ignored and leaves any existing entry for the name in place; a
        /// repeated name replaces the earlier handler, so at most one handler exists per name.
        /// </summary>
        public void AddHander(string name, CallBackHander.CallBackBaseHander hander)
        {
            if(hander != null)
            {
                if(CallBackHander.ContainsKey(name))
                {
                    CallBackHander[name] = hander;
                }
                else
                {
                    CallBackHander.Add(name, hander);
                }
            }
        }

        /// <summary>
        /// Removing a name that was never added does nothing; once removed, calls for that key fall
        /// back to the JSCallback event.
        /// </summary>
        public void RemoveHander(string name)
        {
            if(CallBackHander.ContainsKey(name))
            {
                CallBackHander.Remove(name);
            }
        }

        /// <summary>
        /// Returns null when no handler is registered under the name, which is the signal the
        /// subclass methods use to fall back to their event.
        /// </summary>
        protected CallBackHander.CallBackBaseHander GetHander(string name)
        {
            if (CallBackHander.ContainsKey(name))
            {
                return CallBackHander[name];
            }
            return null;
        }
    }


    /// <summary>
    /// Calls exposed under "kdApp". Every method follows the same pattern: a registered handler
    /// takes priority, otherwise the JSCallback event is raised with the same key and payload.
    /// Methods with no argument send an empty string as the payload.
    /// </summary>
    public class  CallbackObjectForJs : CallBackBaseObject
    {
        /// <summary>
        /// Raised as (key, payload) only for keys with no registered handler, so subscribers never
        /// see calls that a handler has already consumed.
        /// </summary>
        public event Action<string, string> JSCallback;

        public override string GetCallBackObjectName()
        {
            return "kdApp";
        }

        /// <summary>
        /// 账号切换
        /// </summary>
        public void onUserAccountChanged()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_USERACCOUNTCHANGED);
            if(h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_USERACCOUNTCHANGED, "");
            }
        }

        /// <summary>
        /// 密码修改
        /// </summary>
        public void onUserPwdChanged()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_USERPWDCHANGED);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_USERPWDCHANGED, "");
            }
        }

        /// <summary>
        /// 登出
        /// </summary>
        public void onLogout()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_LOGOUT);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_LOGOUT, "");
            }
        }
        /// <summary>
        /// 关闭 页面
        /// </summary>
        public void onCloseWeb()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_CLOSEWEB);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_CLOSEWEB, "");
            }
        }

        public void onGetUserToken()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_GETUSERTOKEN);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_GETUSERTOKEN, "");
            }
        }

        public void onGetDeviceData()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_GETDEVICEDATA);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_GETDEVICEDATA, "");
            }
        }

        /// <summary>
        /// The url is passed through unchanged as the payload; a null url is forwarded as null.
        /// </summary>
        public void onOpenAppUrl(string url) 
        {

            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONOPENAPPURL);
            if (h != null)
            {
                h.action(url);
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONOPENAPPURL, url);
            }
        }


        /// <summary>
        /// 网络平台打开外部url
        /// </summary>
        /// <param name="url"></param>
        public void onOpenUrl(string url) 
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONOPENURL);
            if (h != null)
            {
                h.action(url);
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONOPENURL, url);
            }
        }


        /// <summary>
        /// 更新页面title
        /// </summary>
        /// <param name="title"></param>
        public void onUpdateTitle(string title) 
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONUPDATETITLE);
            if (h != null)
            {
                h.action(title);
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONUPDATETITLE, title);
            }
        }
        

        public void onGetOrgId()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONGETORGID);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONGETORGID, "");
            }
        }


        /// <summary>
        /// 获取 当前程序的语言
        /// </summary>
        public void onGetLang()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONGETLANG);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONGETLANG, "");
            }
        }

        /// <summary>
        /// 尝试 登录
        /// </summary>
        public void onLogin()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONLOGIN);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONLOGIN, "");
            }
        }

        /// <summary>
        /// 尝试重新登录
        /// </summary>
        public void onReLogin()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONRELOGIN);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONRELOGIN, "");
            }
        }

        /// <summary>
        /// 在线化合物数据 变更
        /// </summary>
        /// <param name="compJson"></param>
        public void onOrgDataChanged(string compJson)
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONORGDATACHANGED);
            if (h != null)
            {
                h.action(compJson);
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONORGDATACHANGED, compJson);
            }
        }

        /// <summary>
        /// 任务数量变更
        /// </summary>
        /// <param name="badge"></param>
        public void onSetBadge(int badge)
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONSETBADGE);
            if (h != null)
            {
                h.action(badge + "");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONSETBADGE, badge + "");
            }
        }

        /// <summary>
        /// 组织 记录 变更
        /// </summary>
        public void onUpdateOrgList()
        {

            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONUPDATEORGLIST);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONUPDATEORGLIST, "");
            }
        }


        /// <summary>
        /// 跳转 到管理平台
        /// </summary>
        public void jumpManageUrl()
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_JUMPMANAGEURL);
            if (h != null)
            {
                h.action("");
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_JUMPMANAGEURL, "");
            }
        }


        /// <summary>
        /// The payload is forwarded unchanged under its own key, separate from the key that
        /// jumpManageUrl uses.
        /// </summary>
        public void onOpenManageUrl(string compJson)
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONOPENMANAGEURL);
            if (h != null)
            {
                h.action(compJson);
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONOPENMANAGEURL, compJson);
            }
        }

    }


    /// <summary>
    /// Calls exposed under "kdsdk". These use the same handler-or-event dispatch as the kdApp
    /// object, but with their own handler dictionary and their own JSCallback event.
    /// </summary>
    public class CallbackKDSDKObjectForJs : CallBackBaseObject
    {
        public event Action<string, string> JSCallback;

        public override string GetCallBackObjectName()
        {
            return "kdsdk";
        }


        /// <summary>
        /// isBlank is not used, so every call dispatches the url under the open-url key in the same
        /// way.
        /// </summary>
        public void open(string url, bool isBlank)
        {
            var h = GetHander(CallBackHander.JsHanderName.HANDER_ONOPENURL);
            if (h != null)
            {
                h.action(url);
            }
            else if (JSCallback != null)
            {
                JSCallback(CallBackHander.JsHanderName.HANDER_ONOPENURL, url);
            }
        }

        /// <summary>
        /// 打开kd pedia页面
        /// </summary>
        /// <param name="smiles"></param>
        /// <param name="st"></param>
        public void jumpPedia(string smiles, string st = "1")
        {
            if (smiles != null && smiles.Length >= 0
                && st != null && st.Length >= 0)
            {
                var d = smiles + " " + st;

                var h = GetHander(CallBackHander.JsHanderName.HANDER_JUMPPEDIA);
                if (h != null)
                {
                    h.action(d);
                }
                else if (JSCallback != null)
                {
                    JSCallback(CallBackHander.JsHanderName.HANDER_JUMPPEDIA, d);
                }
            }
        }

    }
}
