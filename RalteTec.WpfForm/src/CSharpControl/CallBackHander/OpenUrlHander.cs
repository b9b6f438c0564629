/*
 * Forwards the raw open-URL param unchanged to the OpenUrlClick subscribers on the calling thread;
 * the class is internal to its assembly.
 */
using Newtonsoft.Json;
using System;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    class OpenUrlHander : CallBackBaseHander
    {
        public event Action<string> OpenUrlClick;
        public override void action(string param)
        {
            OpenUrlClick?.Invoke(param);
        }

        public override string backAction(string param)
        {
            return "";
        }

        public override string HanderName()
        {
            return JsHanderName.HANDER_ONOPENURL;
        }
    }
}
