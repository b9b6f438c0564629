/*
 * Computes a file's MD5 digest as 32 lowercase hex characters, two per byte via "x2".
 * FileShare.ReadWrite lets it hash files that others hold open for writing. Any failure returns
 * "0", which no digest can equal.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RalteTec.WpfForm.HelpToolClass
{
    public class MD5Hash
    {
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();
                file.Dispose();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch
            {
                return "0";
            }
        }

    }
}
