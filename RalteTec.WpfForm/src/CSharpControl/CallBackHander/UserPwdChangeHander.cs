/*
 * Answers to the password-changed name; action ignores its param, and backAction replies with an
 * empty string.
 */
namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class UserPwdChangeHander : CallBackBaseHander
    {
        public override string HanderName()
        {
            return JsHanderName.HANDER_USERPWDCHANGED;
        }

        public override void action(string param)
        {
        }

        public override string backAction(string param)
        {
            return "";
        }
    }
}
