using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// DES (CBC, PKCS7) for text the client keeps on disk, such as the saved sign-in: UTF-8 text
    /// in, Base64 text out, and back.
    /// </summary>
    public static class DESHelper
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("Quabevo!");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("Quabevo!");

        public static string Encode(string data)
        {
            using (var des = new DESCryptoServiceProvider())
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(data);
                    cs.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Text that is no Base64 or was not made by Encode throws (FormatException,
        /// CryptographicException).
        /// </summary>
        public static string Decode(string data)
        {
            var bytes = Convert.FromBase64String(data);
            using (var des = new DESCryptoServiceProvider())
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                {
                    cs.Write(bytes, 0, bytes.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
