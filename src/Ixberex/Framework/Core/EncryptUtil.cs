using System.Security.Cryptography;
using System.Text;

namespace Ixberex
{
    public static class EncryptUtil
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes as 32 lower-case hex digits.
        /// </summary>
        public static string Md532(string source)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(source ?? ""));
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
