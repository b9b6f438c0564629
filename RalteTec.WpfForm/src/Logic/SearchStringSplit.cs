/*
 * Splits a search string into words on single spaces after StringDealLogic has collapsed line
 * breaks and whitespace runs, so "a  b\nc" gives ["a","b","c"], while an empty string gives one
 * empty element.
 */
using System;

namespace RalteTec.WpfForm.Logic
{
    class SearchStringSplit
    {
        public static string[] GetSerchStringArray(string holeSearchString)
        {
            return StringDealLogic.GetNoBreakingSpaceString(holeSearchString).Split(' ');
        }
        
    }
}
