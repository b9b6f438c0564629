/*
 * Two helpers for mark text. One encodes the text with Encoding.Default, whose code page depends
 * on the runtime and machine, and the other collapses line breaks and whitespace runs through
 * StringDealLogic.
 */
using System.Text;

namespace RalteTec.WpfForm.Logic
{
    class FileMarkLogic
    {
        public static byte[] GetTextDefualtEncodeBytes(string newMarkText)
        {
            
           return Encoding.Default.GetBytes(newMarkText);
        }
        public static string GetFinalMarkText(string markText)
        {
           return StringDealLogic.GetNoBreakingSpaceString(markText);
        }
    }
}
