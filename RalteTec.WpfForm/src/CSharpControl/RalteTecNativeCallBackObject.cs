/*
 * GetCallBackObjectName supplies 'RalteTecNative' as this object's name, and each public method is
 * a native call the page can make. Most methods take the handler GetHander returns for a fixed
 * name and pass their string argument to its action, doing nothing when no handler is returned.
 * bundleDownload raises JSCallback in that case instead, and openNetChemFile has an empty body.
 * None of these methods returns a value, so any reply reaches the page through the handlers
 * themselves.
 */
using RalteTec.WpfForm.CSharpControl.CallBackHander;
using RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander;
using System;

namespace RalteTec.WpfForm.CSharpControl
{
    public class RalteTecNativeCallBackObject : CallBackBaseObject
    {
        /// <summary>
        /// Raised only by bundleDownload when no bundle-download handler is returned; it carries
        /// the open-URL name and the raw JSON.
        /// </summary>
        public event Action<string, string> JSCallback;
        public override string GetCallBackObjectName()
        {
            return "RalteTecNative";
        }
        public void jumpVipPage(string opts)
        {
            CallBackBaseHander tempHander = GetHander(CallBackHander.RalteTecNativeHander.KDNativeHanderName.jumpVipPage);
            if (tempHander != null) tempHander.action(opts);
        }
        public void alert(string msg)
        {
            CallBackBaseHander tempHander = GetHander(CallBackHander.RalteTecNativeHander.KDNativeHanderName.alert);
            if (tempHander != null)  tempHander.action(msg);
        }
        public void toast(string msg)
        {
            CallBackBaseHander tempHander = GetHander(CallBackHander.RalteTecNativeHander.KDNativeHanderName.toast);
            if (tempHander != null) tempHander.action(msg);
        }
        //批量下载
        public void bundleDownload(string json)
        {
            // The key comes from JsHanderName rather than KDNativeHanderName, and it matches the
            // name FileDownHander returns.
            CallBackBaseHander tempHander = GetHander(JsHanderName.HANDER_BUNDLEDOWNLOAD);
            if (tempHander != null)
            {
                tempHander.action(json);
            }
            else
            {
                JSCallback?.Invoke(JsHanderName.HANDER_ONOPENURL, json);
            }
        }
        /// <summary>
        /// Here the argument is a task id rather than options, and it is passed through unchanged
        /// as the handler's param.
        /// </summary>
        public void getDeviceId(string taskId)
        {
            CallBackBaseHander clickHander = GetHander(KDNativeHanderName.getDeviceId);
            if (clickHander != null)
            {
                clickHander.action(taskId);
            }
        }
        public void getCurrentOrgId(string taskId)
        {
            CallBackBaseHander clickHander = GetHander(KDNativeHanderName.getCurrentOrgId);
            if (clickHander != null)
            {
                clickHander.action(taskId);
            }
        }
        public void download(string opts)
        {
            CallBackBaseHander clickHander = GetHander(KDNativeHanderName.download);
            if (clickHander != null)
            {
                clickHander.action(opts);
            }
        }
      
        public void openNetChemFile(string opts)
        {

        }

        /// <summary>
        /// CloseHander answers to this name and parses opts as JSON with appId and closeWho.
        /// </summary>
        public void close(string opts)
        {
            CallBackBaseHander closeHander = GetHander(CallBackHander.RalteTecNativeHander.KDNativeHanderName.close);
            if (closeHander != null)
                closeHander.action(opts);
        }
        /// <summary>
        /// OpenHander answers to this name and parses opts as a url with title, appId and isSave
        /// options.
        /// </summary>
        public void open(string opts)
        {
            CallBackBaseHander closeHander = GetHander(KDNativeHanderName.open);
            if (closeHander != null)
                closeHander.action(opts);
        }

        /// <summary>
        /// Takes no argument from the page, so the handler always receives an empty string.
        /// </summary>
        public void jumpManageUrl()
        {
            CallBackBaseHander closeHander = GetHander(CallBackHander.JsHanderName.HANDER_JUMPMANAGEURL);
            if (closeHander != null)
                closeHander.action("");
        }
        public void refreshTab(String opts)
        {
            CallBackBaseHander closeHander = GetHander(KDNativeHanderName.refreshTab);
            if (closeHander != null)
                closeHander.action(opts);
        }
        /// <summary>
        /// 设置剪切板
        /// </summary>
        /// <param name="param"></param>
        public void setClipChemKDJson(string param)
        {
            // KDSetClipboardHander answers to this name and does nothing for a null param.
            CallBackBaseHander closeHander = GetHander(KDNativeHanderName.setClipChemKDJson);
            if (closeHander != null)
                closeHander.action(param);
        }
        /// <summary>
        /// 获取剪切板
        /// </summary>
        /// <param name="param"></param>
        public void getClipChemKDJson(string param)
        {
            // KDGetClipboardHander answers to this name and echoes param back as the first
            // argument of kd.callbackData.
            CallBackBaseHander closeHander = GetHander(KDNativeHanderName.getClipChemKDJson);
            if (closeHander != null)
                closeHander.action(param);
        }
    }

}
