/*
 * Each \r or \n becomes a space, the ends are trimmed, and any run of two or more whitespace
 * characters becomes one space; "a\r\nb" gives "a b", a single tab is kept, and null throws.
 */
using System;
using System.Text.RegularExpressions;

namespace RalteTec.WpfForm.Logic
{
    class StringDealLogic
    {    
        ///去除换行符空格非断开空格
        public static string GetNoBreakingSpaceString(string sourceString)
        {
            string pattern = @"\r|\n";
            string trimedSourceString = Regex.Replace(sourceString, pattern, " ").Trim();

            pattern = @"\s{2,}";
            return Regex.Replace(trimedSourceString, pattern, " ").Trim();
        }
    }
}
