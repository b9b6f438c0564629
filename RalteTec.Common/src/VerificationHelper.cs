using System.Linq;
using System.Text.RegularExpressions;

namespace RalteTec.Common
{
    /// <summary>
    /// 登录、注册和找回密码的输入检查
    /// </summary>
    public static class VerificationHelper
    {
        /// <summary>
        /// 手机号：中国大陆（区号86）为1开头的11位数字，其他地区为5到15位数字
        /// </summary>
        public static bool VerificationMobileNumber(string suffix, string number)
        {
            // char.IsDigit also accepts non-ASCII Unicode decimal digits.
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit))
            {
                return false;
            }
            // "86" and "+86" both select the mainland rule. A null suffix counts as another
            // region.
            if ((suffix ?? "").TrimStart('+') == "86")
            {
                return Regex.IsMatch(number, @"^1\d{10}$");
            }
            return number.Length >= 5 && number.Length <= 15;
        }

        public static bool VerificationEmailNumber(string email)
        {
            return !string.IsNullOrEmpty(email) && email.CheckEmail();
        }

        /// <summary>
        /// 验证码：4到6位数字
        /// </summary>
        public static bool VerificationSmsCodeStyle(string code)
        {
            return !string.IsNullOrEmpty(code) && Regex.IsMatch(code, @"^\d{4,6}$");
        }

        /// <summary>
        /// 密码：6到20位，不含空白
        /// </summary>
        public static bool VerificationPasswordStyle(string password)
        {
            // The pattern is anchored, so whitespace anywhere in the password fails.
            return !string.IsNullOrEmpty(password) && Regex.IsMatch(password, @"^\S{6,20}$");
        }
    }
}
