/*
 * Computes MD5 digests. ToMD5Bytes returns the 16-byte hash of raw bytes. ToMD5Hash hashes a
 * string's Encoding.Default bytes and returns the digest as 32 lowercase hex characters, which
 * MsgCoder uses as a key.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Server.Protocal
{
    /// <summary> 
    /// MD5 加密算法 
    /// </summary> 
    public class MD5Coder
    {

        public MD5Coder()
        {
           
        }

        /// <summary>
        /// MD5 128位 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static  Byte[] ToMD5Bytes(Byte[] data)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            return md5.ComputeHash(data);

        }

        /// <summary>
        /// 将所给字符转化为MD5散列字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToMD5Hash(string str)
        {

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            //将str当作数组处理 
            byte[] data = md5.ComputeHash(Encoding.Default.GetBytes(str));
            StringBuilder sBuilder = new StringBuilder();

            //逐个字节变为16进制字符，且字母小写 
            for (int i = 0; i < data.Length; i++)
            {
                // A byte of 10 is written as "0a", so every byte stays two characters wide.
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
    }
}
