/*
 * String helpers for truncation and display width, percent-encoding, invariant-culture parsing,
 * keyword stripping, MD5 hex digests, ID-number and e-mail checks, and HTML-to-text conversion.
 * For string receivers, the To* parsers here take precedence over the object versions in
 * ObjectExtensions. They return the type's default when parsing fails. The width helpers each give
 * CJK or non-ASCII characters their own weight, so their results do not match one another. ToSafe
 * relies on the SafeRegex field declared at the end of the class.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace RalteTec.Common
{
    public static class StringExtensions
    {
        public static string LastTwoString(this string str)
        {
            if (String.IsNullOrEmpty(str)) return "";
            if (str.Length >= 2)
                return str.Substring(str.Length - 2);
            return str;
        }

        /// <summary>
        /// Gives the same result as LastTwoString: empty for null or empty input, otherwise at most
        /// the last two characters.
        /// </summary>
        public static string GetLastTwoWords(this string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return "";
            }

            if (str.Length <= 2)
            {
                return str;
            }

            return str.Substring(str.Length - 2);
        }
    
        /// <summary>
        /// Characters that NeedToEncode flags are written as their UTF-8 bytes in lowercase
        /// percent-hex; all others are copied. A space becomes "%20" and "中" becomes "%e4%b8%ad".
        /// </summary>
        public static string ToHexString(this string s)
        {
            char[] chars = s.ToCharArray();
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < chars.Length; i++)
            {
                if (NeedToEncode(chars[i]))
                {
                    string encodedString = ToHexString(chars[i]);
                    builder.Append(encodedString);
                }
                else
                {
                    builder.Append(chars[i]);
                }
            }
            return builder.ToString();
        }

        private static bool NeedToEncode(char chr)
        {
            string safeChars = "$-_.+!*'(),@=&";
            // Non-ASCII characters are always encoded, so IsLetterOrDigit lets through only ASCII
            // letters and digits.
            if (chr > 127)
                return true;
            if (char.IsLetterOrDigit(chr) || safeChars.IndexOf(chr) >= 0)
                return false;

            return true;
        }

        private static string ToHexString(char chr)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] encodedBytes = utf8.GetBytes(chr.ToString());
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                // PadLeft keeps every byte two hex digits long, so 0x0a becomes "%0a".
                builder.AppendFormat("%{0}", Convert.ToString(encodedBytes[i], 16).PadLeft(2, '0'));
            }
            return builder.ToString();
        }

        public static string ToOraBit(this bool value)
        {
            if (value)
                return "1";
            return "0";
        }

        /// <summary>
        /// Only the exact string "1" is true; "true", " 1" and "01" all give false, and a null
        /// value throws.
        /// </summary>
        public static bool ToOraBool(this string value)
        {
            if (value.Equals("1"))
                return true;
            return false;
        }

        public static DateTime ToDateTime(this string value)
        {
            DateTime time;
            // Uses the current culture, unlike the numeric parsers below. Null or unparseable text
            // gives DateTime.MinValue.
            if (!DateTime.TryParse(value, out time))
            {
                time = default(DateTime);
            }
            return time;
        }

        public static int ToInt(this string value)
        {
            int parsed;
            // Parses with the invariant culture and NumberStyles.Integer. Surrounding whitespace
            // and a sign are accepted, but thousands separators and decimals are not; null gives
            // 0.
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                parsed = default(int);
            }
            return parsed;
        }

        public static long ToLong(this string value)
        {
            long parsed;
            if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                parsed = default(long);
            }
            return parsed;
        }

        public static float ToFloat(this string value)
        {
            float parsed;
            // NumberStyles.Float accepts a decimal point and an exponent but no thousands
            // separator: "1e3" gives 1000, while "1,000" gives 0.
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                parsed = default(float);
            }
            return parsed;
        }

        public static double ToDouble(this string value)
        {
            double parsed;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                parsed = default(double);
            }
            return parsed;
        }

        /// <summary>
        /// Gets the safe.
        /// </summary>
        /// <returns>The safe.</returns>
        /// <param name="parameter">Parameter.</param>
        public static string ToSafe(this string parameter)
        {
            if (parameter != null)
            {
                // After trimming, removes quotes, "--" and "%". SafeRegex then case-sensitively
                // drops the listed lowercase words and angle brackets, and "undefined" is removed
                // last. For example, "a--b'c" gives "abc", while "DROP" stays.
                parameter = parameter.Trim();
                parameter = parameter.Replace("'", "");
                parameter = parameter.Replace("--", "");
                parameter = parameter.Replace("%", "");
            }
            if (string.IsNullOrEmpty(parameter))
                return string.Empty;
            return SafeRegex.Replace(parameter, string.Empty).Trim().Replace("undefined","");
        }

        public static int AsciiLength(this string value)
        {
            // ASCIIEncoding writes '?' (0x3f) for each character it cannot encode. Each such
            // character therefore counts 3, and so does a literal '?'; "a中" gives 4.
            Byte[] encodedBytes = new ASCIIEncoding().GetBytes(value);
            int length = 0;
            for (int i = 0; i <= encodedBytes.Length - 1; i++)
            {
                if (encodedBytes[i] == 0x3f)
                {
                    length = length + 2;
                }
                length = length + 1;
            }
            return length;
        }

        public static string SubEctStr(this string value, int length)
        {
            // Values longer than length are cut to length characters and given "..", so the result
            // can be two characters longer than length.
            if (!string.IsNullOrEmpty(value) && value.Length > length)
            {
                value = value.Substring(0, length) + "..";
            }
            return value;
        }

        /// <summary>
        /// SmartSubString 
        /// </summary>
        /// <param name="value">目标字符串</param>
        /// <param name="length">要截取的长度</param>
        public static string SmartSubString(this string value, int length)
        {
            var retval = new StringBuilder();
            // Width starts at 0.5. Each character adds 0.5 if its code is 0–128 and 1 otherwise,
            // and it is kept only while the total stays within length. With length 2, "abcd"
            // reaches 1.0, 1.5 and 2.0 and keeps "abc", then stops at 2.5.
            var width = 0.5;
            for (var i = 0; i < value.Length; i++)
            {
                var singleChar = value[i];

                var iAscii = (int)singleChar;

                if (iAscii >= 0 && iAscii <= 128)
                {
                    //半角
                    width += 0.5;
                }
                else
                {
                    width += 1;
                }
                if (width > length)
                {
                    break;
                }
                retval.Append(singleChar);
            }
            return retval.ToString();
        }

        public static int GetChEnLength(string str)
        {
            if (string.IsNullOrEmpty(str))
                str = "";
            var s = str;
            var length = 0;
            for (var i = 0; i < s.Length; i++)
            {
                if (Regex.IsMatch(s.Substring(i, 1), "[\u4e00-\u9fa5]+"))
                {
                    length += 2;
                }
                else
                {
                    length += 1;
                }
            }
            return length;
        }

        public static string ChEnSubString(string str, int length)
        {
            if (string.IsNullOrEmpty(str))
                str = "";
            var s = str;
            var width = 0;
            var keptChars = 0;
            for (var i = 0; i < s.Length; i++)
            {
                if (Regex.IsMatch(s.Substring(i, 1), "[\u4e00-\u9fa5]+"))
                {
                    width += 2;
                }
                else
                {
                    width += 1;
                }
                // keptChars counts the characters whose running width still fits, so the returned
                // prefix is the longest one that fits. With length 4, "ab中文" reaches widths 1, 2,
                // 4 and 6, and the result is "ab中..".
                if (width <= length)
                    keptChars++;
                if (width > length)//一个汉字算2个字符
                {
                    return s.Substring(0, keptChars) + "..";
                }

            }
            // Text that fits entirely is returned without the ".." suffix; null comes back as an
            // empty string.
            return s;
        }

        public static string LongMD5(this string input)
        {
            var md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] md5Data = md5.ComputeHash(Encoding.Default.GetBytes(input));
            var sb = new StringBuilder();
            for (var i = 0; i < md5Data.Length; i++)
            {
                // Hashes the Encoding.Default bytes of the input, so for non-ASCII text the digest
                // depends on the platform's default encoding. The result is 32 lowercase hex
                // characters.
                sb.Append(md5Data[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same steps and output as LongMD5, including the full 32-character digest.
        /// </summary>
        public static string ShortMD5(this string input)
        {
            var md5 = MD5.Create();//实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] md5Data = md5.ComputeHash(Encoding.Default.GetBytes(input));
            var sb = new StringBuilder();
            for (var i = 0; i < md5Data.Length; i++)
            {
                sb.Append(md5Data[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Variations the MD5.
        /// </summary>
        /// <returns>The MD5.</returns>
        /// <param name="password">要加密的字符.</param>
        public static string VariationMd5(this string password)
        {
            password = LongMD5(password);
            // Rehashes the first 14 hex characters and appends the remaining 18 unchanged, so the
            // result is 50 characters long.
            password = LongMD5(password.Substring(0, 14)) + password.Substring(14);
            return password;
        }

        public static bool CheckIDCard(this string Id)
        {
            if (Id.Length == 18)
            {
                return CheckIDCard18(Id);
            }
            else if (Id.Length == 15)
            {
                return CheckIDCard15(Id);
            }

            return false;
        }

        /// <summary>
        /// 18位身份证验证
        /// </summary>
        private static bool CheckIDCard18(this string Id)
        {
            long n = 0;
            // The first 17 characters must parse as a number of at least 10^16, so a leading zero
            // fails. The whole string must also parse once x or X is replaced by 0, which allows
            // only a final digit or x.
            if (long.TryParse(Id.Remove(17), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out n) == false || n < Math.Pow(10, 16) || long.TryParse(Id.Replace('x', '0').Replace('X', '0'), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) == false)
            {
                return false;//数字验证
            }
            string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
            // The first two digits must appear in the list. Entries are separated by x, so a digit
            // pair can only match a whole entry.
            if (address.IndexOf(Id.Remove(2)) == -1)
            {
                return false;//省份验证
            }

            DateTime dtime;
            // Characters 6–13 become yyyy-MM-dd, so "19900101" turns into "1990-01-01" before
            // parsing.
            if (DateTime.TryParse(Id.Substring(6, 8).Insert(6, "-").Insert(4, "-"), out dtime) == false)
            {
                return false;//生日验证
            }

            //计算效验位
            string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
            string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
            char[] Ai = Id.Remove(17).ToCharArray();
            var sum = 0;
            for (int i = 0; i < 17; i++)
            {
                sum += (ToInt(Wi[i]) * ToInt(Ai[i].ToString()));
            }

            int y = -1;
            // The weighted digit sum modulo 11 indexes arrVarifyCode. A remainder of 2 requires
            // the last character to be x, in either case thanks to ToLower.
            Math.DivRem(sum, 11, out y);
            if (arrVarifyCode[y] != Id.Substring(17, 1).ToLower())
            {
                return false;//身份证编码错误
            }
            return true;//正确
        }

        /// <summary>
        /// 15位身份证验证
        /// </summary>
        private static bool CheckIDCard15(this string Id)
        {
            long n = 0;
            // All 15 characters must be digits forming a number of at least 10^14, so a leading
            // zero fails.
            if (long.TryParse(Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) == false || n < Math.Pow(10, 14))
            {
                return false;//数字验证
            }

            string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
            if (address.IndexOf(Id.Remove(2)) == -1)
            {
                return false;//省份验证
            }

            DateTime dtime;
            // Six digits become yy-MM-dd, so "900101" turns into "90-01-01". It is parsed with the
            // current culture, whose calendar decides the century.
            if (DateTime.TryParse(Id.Substring(6, 6).Insert(4, "-").Insert(2, "-"), out dtime) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证邮件字符串是否合法
        /// </summary>
        /// <param name="email">字符串</param>
        /// <returns>true or false</returns>
        public static bool CheckEmail(this string email)
        {
            var pattern = @"^[A-Za-z0-9](([_\.\-]?[a-zA-Z0-9]+)*)@([A-Za-z0-9]+)(([\.\-]?[a-zA-Z0-9]+)*)\.([A-Za-z]{2,})$";
            // Requires a leading letter or digit, with at most one '.', '_' or '-' between runs.
            // An '@' must follow, and the address must end in a dot and at least two letters.
            return Regex.IsMatch(email, pattern, RegexOptions.IgnoreCase);
        }

        public static int GetStringLenByGBK(this string str)
        {
            var byteLength = 0;
            for (var i = 0; i < str.Length; i++)
            {
                // Characters above 255 count 3 and all others count 1.
                if (Convert.ToInt32(str.ToCharArray()[i]) > 255)
                {
                    byteLength += 3;
                }
                else
                {
                    byteLength += 1;
                }
            }
            return byteLength;
        }

        public static string AddStringTime(string beginTime, int Times)
        {
            // Expects "HH:mm"-shaped text: hours come from characters 0–1 and minutes from 3–4,
            // parsed through ToDecimal with the current culture.
            var H = beginTime.Substring(0, 2).ToDecimal();
            var M = beginTime.Substring(3, 2).ToDecimal();
            // Minutes carry into hours: "09:50" plus 20 gives minute 10 and hour 10, so the result
            // is "10:10".
            var newMinute = (M + Times) % 60;
            var newHour = H + (int)((M + Times) / 60);
            if (newHour > 23)
            {
                // Past hour 23, the hour becomes hour/24 - 1, but only when the minute is
                // non-zero. "23:50" plus 20 gives "00:10", while "23:40" plus 20 stays "24:00".
                if (newMinute != 0)
                {
                    newHour = (int)(newHour) / 24 - 1;
                }
            }
            string newHourStr;
            if (newHour < 10)
            {
                newHourStr = "0" + newHour.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                newHourStr = newHour.ToString();
            }
            string newMinuteStr;
            if (newMinute < 10)
            {
                newMinuteStr = "0" + newMinute.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                newMinuteStr = newMinute.ToString();
            }
            return newHourStr + ":" + newMinuteStr;
        }

        public static string TruncateString(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            // A string exactly length long also gets "..." appended, though nothing is cut.
            if (str.Length >= length)
            {
                return str.Substring(0, length) + "...";
            }
            return str;
        }

        public static string ConvertTestStr(this string str)
        {
            var reg1 = new Regex(@"<[^>]*>", RegexOptions.IgnoreCase);
            const string regexImgstr = "<img\\b[^<>]*?\\bsrc[\\s\\t\\r\\n]*=[\\s\\t\\r\\n]*[\"']?[\\s\\t\\r\\n]*(?<imgUrl>[^\\s\\t\\r\\n\"'<>]*)[^<>]*?/?[\\s\\t\\r\\n]*>";
            var myReg = new Regex(regexImgstr, RegexOptions.IgnoreCase);
            var aryReg = new System.Collections.Generic.List<string>();
            var pics = new System.Collections.Generic.List<string>();

            // Each img tag is collected along with its src value and replaced by [[src]]; then all
            // remaining tags are stripped. "<p>Hi<img src="a.png"/></p>" becomes "Hi[[a.png]]".
            var mc = myReg.Matches(str);
            for (var i = 0; i < mc.Count; i++)
            {
                if (mc[i].Success)
                {
                    pics.Add(mc[i].Value);
                    aryReg.Add(mc[i].Result("${imgUrl}"));
                }
            }

            for (var i = 0; i < pics.Count; i++)
            {
                str = str.Replace(pics[i], "[[" + aryReg[i] + "]]");
            }

            str = reg1.Replace(str, "");
            return str;
        }

        /// <summary>
        /// This pattern is case-sensitive and used by ToSafe. "&amp;nbsp;" comes before "&amp;nbsp"
        /// in the alternation, so the semicolon is removed along with it.
        /// </summary>
        public static Regex SafeRegex = new Regex(@"delete|truncate|drop|<|>|'|--|&nbsp;|insert|update|&nbsp", RegexOptions.Compiled);
    }
}
