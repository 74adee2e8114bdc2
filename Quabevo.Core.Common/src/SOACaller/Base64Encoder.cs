using System;

namespace Quabevo.Core.Common.SOACaller
{
    public static class Base64Encoder
    {
        /// <summary>
        /// Standard Base64 with '=' padding.
        /// </summary>
        public static string GetEncoded(byte[] data)
        {
            return Convert.ToBase64String(data);
        }
    }
}
