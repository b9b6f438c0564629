/*
 * Carries a single public boolean field, checkResult, holding a version check outcome.
 */
namespace RalteTec.WpfForm.Model
{
    public class CheckVersionModel
    {
        public bool checkResult;
    }
}
