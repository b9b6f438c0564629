/*
 * Contract for a named callback from the page: HanderName gives the key it answers to, action runs
 * it with the raw string param, and backAction returns a reply string.
 */
namespace RalteTec.WpfForm.CSharpControl.CallBackHander
{
    public abstract class CallBackBaseHander
    {
        public abstract string HanderName();

        public abstract void action(string param);

        public abstract string backAction(string param);
    }
}
