using System;
using System.Text.RegularExpressions;

namespace RalteTec.WpfForm.HelpToolClass
{
    public class KDStringUtil
    {
        /// <summary>
        /// 是否包含汉字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Boolean HasChinese(String str)
        {
            // Matches the CJK Unified Ideographs range U+4E00 to U+9FA5; a null string throws.
            return Regex.IsMatch(str, @"[\u4e00-\u9fa5]");
        }

        /// <summary>
        /// 是否包含大写字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Boolean HasCapital(String str)
        {
            return Regex.IsMatch(str, @"^.*[A-Z]+.*$");
        }

        /// <summary>
        /// 是否包含数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Boolean HasNumber(String str)
        {
            return Regex.IsMatch(str, @"^.*[0-9]+.*$");
        }

        /// <summary>
        /// 小写字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Boolean HasLowercase(String str)
        {
            return Regex.IsMatch(str, @"^.*[a-z]+.*$");
        }

        /// <summary>
        /// 小写字母 (b,d,f,h,i,j,k,l,t)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Boolean HasLowercaseUp(String str)
        {
            // Letters with ascenders or dots, which rise above the x-height.
            return Regex.IsMatch(str, @"^.*[bdfhijklt]+.*$");
        }

        /// <summary>
        /// 小写字母 (g,j,p,q,y)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Boolean HasLowercaseDown(String str)
        {
            // Letters with descenders, which drop below the baseline.
            return Regex.IsMatch(str, @"^.*[gjpqy]+.*$");
        }
    }
}
