/*
 * Passes the update-title param straight to the TitleChangeTitle subscribers on the calling
 * thread, with no parsing and no dispatcher hop.
 */
using Newtonsoft.Json;
using System;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class UpdateTitleHander : CallBackBaseHander
    {
        public event Action<string> TitleChangeTitle;
        public override void action(string param)
        {
            TitleChangeTitle?.Invoke(param);
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return JsHanderName.HANDER_ONUPDATETITLE;
        }
    }
}
