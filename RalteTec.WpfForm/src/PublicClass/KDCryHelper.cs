using System;
using System.Security.Cryptography;
using Newtonsoft.Json;
using RalteTec.Common;
using RalteTec.WpfForm.Model;

namespace RalteTec.WpfForm.PublicClass
{
    /// <summary>
    /// 权限配置的本地加密：每次保存生成新的随机key，与密文一起存入系统配置库。
    /// key不超过long.MaxValue，因为系统配置库把它作为整数写入SQL
    /// </summary>
    public static class KDCryHelper
    {
        /// <summary>
        /// A new random key is made on every call, so the key must be saved together with the
        /// ciphertext.
        /// </summary>
        public static (string result, ulong key) inCrypto(KDCryptoModel model)
        {
            byte[] bytes = new byte[8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            // Clearing the top bit keeps the key within long.MaxValue, e.g. 0xFFFF…FF becomes
            // 0x7FFF…FF.
            ulong key = BitConverter.ToUInt64(bytes, 0) & (ulong)long.MaxValue;
            return (AESUtils.Encrypt(JsonConvert.SerializeObject(model), KeyText(key)), key);
        }

        /// <summary>
        /// 密文或key不对时返回null
        /// </summary>
        public static KDCryptoModel deCrypto(string value, ulong key)
        {
            try
            {
                // Only a JsonException becomes null; anything Decrypt throws reaches the caller.
                return JsonConvert.DeserializeObject<KDCryptoModel>(AESUtils.Decrypt(value ?? "", KeyText(key)));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static string KeyText(ulong key)
        {
            // Always 16 hex digits, zero-padded, e.g. 255 gives "00000000000000ff".
            return key.ToString("x16");
        }
    }
}
