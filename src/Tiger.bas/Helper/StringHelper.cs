using System;

namespace Tiger.bas.Helper
{
    public static class StringHelper
    {
        /// <summary>
        /// The bytes of a NUL-padded text field up to its first NUL.
        /// </summary>
        public static byte[] GetValBytes(byte[] bytes)
        {
            var end = Array.IndexOf(bytes, (byte)0);
            if (end < 0)
            {
                return bytes;
            }
            var result = new byte[end];
            Array.Copy(bytes, result, end);
            return result;
        }
    }
}
