/*
 * Converts native string pointers into managed strings and masks phone numbers and e-mail
 * addresses for display. The methods are independent and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace RalteTec.WpfForm.PublicClass
{
    public static class StringConvertTool
    {
        public static string IntPtrToAnsiString(IntPtr ptr)
        {
            return Marshal.PtrToStringAnsi(ptr);
        }

        /// <summary>
        /// IntPtr To String UNI
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        public static string IntPtrToStringUniString(this IntPtr ptr)
        {
            // Reads a null-terminated UTF-16 string at ptr, then encodes it to UTF-16 bytes and
            // decodes it back before returning.
            string strUni = Marshal.PtrToStringUni(ptr);
            byte[] byUnicode = Encoding.Unicode.GetBytes(strUni);
            return Encoding.Unicode.GetString(byUnicode);
        }

        /// <summary>
        /// 加密手机
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="sufix"></param>
        /// <returns></returns>
        public static string EncryptionPhone(string phone,string sufix)
        {
            bool isChinese = false;
            // Only the exact code "+86" picks the fixed-position mask; any other suffix, null
            // included, masks the tail.
            if (sufix == "+86")
            {
                isChinese = true;
            }


            if (isChinese)
            {
                // Needs at least 11 characters, otherwise Substring throws: "13812345678" gives
                // "138****5678".
                return phone.Substring(0, 3) + "****" + phone.Substring(7, 4);
            }
            else
            {
                // Replaces the last three characters, so "5551234567" gives "5551234***"; fewer
                // than three characters throws.
                return phone.Remove(phone.Length - 3) + "***";
            }
        }

        /// <summary>
        /// 加密电子邮箱
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static string EncryptionEmail(string email)
        {
            // The input must contain '@', otherwise emailArr[1] throws; text after a second '@' is
            // dropped.
            string[] emailArr = email.Split('@');
            string beginStr = emailArr[0];
            string endStr = emailArr[1];
            if (beginStr.Length > 5)
            {
                return beginStr.Substring(0, 1) + "****" + beginStr.Substring(beginStr.Length - 1, 1) + "@" + endStr;
            }
            else
            {
                if (beginStr.Length > 0)
                {
                    return "****@" + endStr;
                }
            }
            return email;
        }
    }
}
