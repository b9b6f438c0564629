/*
 * Logs the user out when the page sends the logout callback; the param is ignored.
 */
using RalteTec.WpfForm.Logic;
using System.Windows;

namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class LogoutHander : CallBackBaseHander
    {

        public override string HanderName()
        {
            return JsHanderName.HANDER_LOGOUT;
        }

        public override void action(string param)
        {
            // The login-status check runs after the logout call, so it works on the state that
            // LoginOut leaves behind.
            UserAccountMemoryHelper.LoginOut();
            UserAccountMemoryHelper.CheckLoginStatus();
        }

        public override string backAction(string param)
        {
            return "";
        }
    }
}
