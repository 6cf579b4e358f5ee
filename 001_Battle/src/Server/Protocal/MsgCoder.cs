/*
 * Encodes and decodes message content for the server. encrypt wraps text as the Base64 of the
 * session key's MD5 hex followed by the Base64 of the text. decrypt strips that prefix and decodes
 * again, and both return their input unchanged when isSecret is false. FromByteArray reads one
 * AMF3 packet field by field and joins its decrypted content chunks using the current section key.
 * All state is static, so every caller shares the key and the mode.
 */
using System;
using System.Text;

using FluorineFx;
using FluorineFx.AMF3;

namespace Server.Protocal
{
    /// <summary>
    /// 协议解码器
    /// </summary>
    public class MsgCoder
    {        
        private static string _sectionKey = null;
        private static string publicKey = "PUBLIC_KEY_SALT_PLACEHOLDER";       //加密的密码盐值
        public static bool isAuth = true;                 //是否开启登录验证模式
        public static bool isSecret = true;               //是否启用加密模式
        /// <summary>
        /// Used as the session key whenever encrypt or decrypt is given null.
        /// </summary>
        public static string token = "123456";            //玩家登录验证码

        public MsgCoder() { }

        /// <summary>
        /// 设置会话解码key
        /// </summary>
        /// <param name="sk"></param>
        public static void SetSectionKey(string sk)
        {
            _sectionKey = sk;
        }

        public static string sectionKey
        {
            get
            {
                return _sectionKey;
            }
            set
            {
                _sectionKey = value;
            }
        }

        /// <summary>
        /// 设置加密模式
        /// </summary>
        /// <param name="isEncrypt">是否加密</param>
        public static void SetSecret(bool isEncrypt)
        {
            isSecret = isEncrypt;
        }

        /// <summary>
        /// 加密数据
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="sk">会话密钥</param>
        /// <returns>加密后的数据</returns>
        public static string encrypt(string data, string sk)
        {
            if (!isSecret) return data;          //如果沒有開啟加密

            if (sk == null)
                sk = token;

            string base64str1 = Base64Coder.ToBase64Str(data);
            // The MD5 hex of session key plus salt, 32 characters, placed in front of the Base64
            // text.
            string key        = MD5Coder.ToMD5Hash(sk + publicKey);
            
            return Base64Coder.ToBase64Str(key + base64str1);
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="sk">会话密钥</param>
        /// <returns>解密后的数据</returns>
        public static string decrypt(string data, string sk)
        {
            if (!isSecret) return data;          //如果沒有開啟加密

            if (sk == null)
                sk = token;

            string base64str1 = System.Text.Encoding.Default.GetString(Base64Coder.FromBase64Str(data));
            string key = MD5Coder.ToMD5Hash(sk + publicKey);
            // Every occurrence of the key is removed, leaving the inner Base64 text for the final
            // decode.
            base64str1 = base64str1.Replace(key, string.Empty);

            return System.Text.Encoding.UTF8.GetString(Base64Coder.FromBase64Str(base64str1));
        }

        public static ASObject FromByteArray(ByteArray byteArr)
        {
            ASObject ao = new ASObject();
            // Reading always starts from the beginning, whatever the array's position was.
            byteArr.Position = 0;            
            
            // Fields are read in this fixed order and with these sizes, so the sender must write
            // them the same way.
            ao.Add("cmd", byteArr.ReadByte());
            ao.Add("mark", byteArr.ReadShort());
            ao.Add("dtype", byteArr.ReadByte());
            ao.Add("id", byteArr.ReadShort());
            ao.Add("type", byteArr.ReadShort());
            ao.Add("sid",  byteArr.ReadUTF());
            ao.Add("gid", byteArr.ReadUTF());
            ao.Add("name", byteArr.ReadUTF());
            ao.Add("line", byteArr.ReadUTF());
            ao.Add("index", byteArr.ReadInt());
            ao.Add("boardCast", byteArr.ReadShort());
            int packages = byteArr.ReadInt();
            ao.Add("packages", packages);
            string contentStr = string.Empty;
            for (var i = 0; i < packages; i++)
            {
                // Each chunk is decrypted on its own and the plain results are joined; with
                // packages at 0, content is empty.
                contentStr += decrypt(byteArr.ReadUTF(), _sectionKey);
            }
            ao.Add("content", contentStr);

            ao.Add("sig", byteArr.ReadUTF());

            /** 以下爲擴充屬性 */
            ao.Add("xxxobj", byteArr.ReadUTF());

            return ao;
        }
    }
}
