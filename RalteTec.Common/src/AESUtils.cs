using System;
using System.Security.Cryptography;
using System.Text;

namespace RalteTec.Common
{
    /// <summary>
    /// AES（ECB，PKCS7）加解密，密钥为UTF-8字符串（16/24/32字节），密文为Base64
    /// </summary>
    public static class AESUtils
    {
        public static string Encrypt(string text, string key)
        {
            using (var transform = Create(key).CreateEncryptor())
            {
                // Encrypt does not catch. A null text or a bad key raises to the caller.
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密失败返回空字符串
        /// </summary>
        public static string Decrypt(string cipherText, string key)
        {
            // Any failure, such as bad Base64, a wrong key or bad padding, returns "".
            try
            {
                using (var transform = Create(key).CreateDecryptor())
                {
                    // An encrypted empty string also decrypts to "", so "" alone does not mean
                    // failure.
                    byte[] data = Convert.FromBase64String(cipherText);
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            // The UTF-8 byte count must be 16, 24 or 32, or the setter throws. Non-ASCII
            // characters count as several bytes.
            aes.Key = Encoding.UTF8.GetBytes(key);
            // ECB uses no IV, so the same text and key always give the same ciphertext.
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }

    /// <summary>
    /// 服务端数据解密，与AESUtils同一算法
    /// </summary>
    public static class AesTool
    {
        /// <summary>
        /// Uses the same key rules and failure result as AESUtils.Decrypt.
        /// </summary>
        public static string Decrypt(string cipherText, string key) => AESUtils.Decrypt(cipherText, key);
    }
}
