/*
 * Base64 helpers. ToBase64Str encodes the text with Encoding.Default before Base64, so the decoded
 * bytes must be read back with that same encoding. FromBase64Str returns the raw bytes, leaves
 * decoding to the caller, and throws on malformed input.
 */
using System;
using System.IO.Compression;
using System.Text;

namespace Server.Protocal
{
    /// <summary>
    /// Base64 加密解密
    /// </summary>
    public class Base64Coder
    {
        public Base64Coder() { }

        /// <summary>
        /// 将String转化为Base64字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static String ToBase64Str(String str)
        {
            return Convert.ToBase64String(Encoding.Default.GetBytes(str));
        }

        /// <summary>
        /// 将Base64字符串转化为ByteArray
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Byte[] FromBase64Str(String str)
        {
            return Convert.FromBase64String(str);
        }
    }
}
