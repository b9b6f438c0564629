/*
 * Three-way target choice carried by the app-tab close callback delegate.
 */
namespace RalteTec.WpfForm.CSharpControl.CallBackHander.RalteTecNativeHander
{
    public enum CloseWhoEnum
    {
        ALL,
        OTHER,
        ME
    }
}
