using System;
using System.Security.Cryptography;
using System.Text;

namespace R_6
{
    /// <summary>
    /// DES string encryption with Base64 text, under the program's own key or a given one. Null
    /// and empty text pass through; text encrypted under another key fails to decrypt with an
    /// exception.
    /// </summary>
    public static class StringEncrypt
    {
        private const string ProgramKey = "R6Report";

        public static string Encrypt(string text)
        {
            return Encrypt(text, ProgramKey, Encoding.UTF8);
        }

        public static string Decrypt(string text)
        {
            return Decrypt(text, ProgramKey, Encoding.UTF8);
        }

        public static string Encrypt(string text, string key, Encoding encoding)
        {
            if (string.IsNullOrEmpty(text)) return text;
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (DES des = Create(key, encoding))
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
        }

        public static string Decrypt(string text, string key, Encoding encoding)
        {
            if (string.IsNullOrEmpty(text)) return text;
            byte[] data = Convert.FromBase64String(text);
            using (DES des = Create(key, encoding))
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
        }

        /// <summary>
        /// The key's first eight bytes, padded with zeros, serve as key and IV.
        /// </summary>
        private static DES Create(string key, Encoding encoding)
        {
            byte[] bytes = new byte[8];
            byte[] given = encoding.GetBytes(key ?? "");
            Array.Copy(given, bytes, Math.Min(8, given.Length));
            DES des = DES.Create();
            des.Key = bytes;
            des.IV = bytes;
            return des;
        }
    }
}
