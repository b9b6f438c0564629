/*
 * Answers to the account-changed name; action ignores its param, and backAction replies with an
 * empty string.
 */
namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public class UserAccountChangeHander : CallBackBaseHander
    {
        public override string HanderName()
        {
            return JsHanderName.HANDER_USERACCOUNTCHANGED;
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
