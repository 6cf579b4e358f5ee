namespace AssetBundles
{
    using UnityEngine;

    public class Utility
    {
        public const string AssetBundlesOutputPath = "AssetBundles";

        /// <summary>
        /// Gives the platform folder name for asset bundles. Returns null on any platform not
        /// listed, including the editor.
        /// </summary>
        public static string GetPlatformName()
        {
            return GetPlatformForAssetBundles(Application.platform);
        }

        private static string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                // Add more build targets for your own. 
                default:
					return null;
            }
        }

		/// <summary>
		/// 获取文件的MD5值.
		/// </summary>
		/// <returns>文件的MD5值，文件不存在或出错时返回空字符串</returns>
		/// <param name="fileName">文件完整名称.</param>
		public static string GetMD5(string fileName)
		{
            // Returns an empty string for a missing file or any error, so callers must treat empty
            // as no checksum.
            try
            {
				if (!System.IO.File.Exists(fileName))
				{
					return string.Empty;
				}
				System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
				System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
				byte[] retVal = md5.ComputeHash(file);
				file.Close();
				md5.Clear();

				string md5Str = string.Empty;

				for (int i = 0; i < retVal.Length; i++) 
				{
					// "X" gives single digits for small bytes, and the padding restores two. For
					// example, 0x0A becomes "A", then "0A", then "0a" after ToLower. The result is
					// always 32 lowercase hex characters.
					md5Str += retVal[i].ToString("X").PadLeft(2, '0');
				}

				return md5Str.ToLower();
			}
			catch (System.Exception ex)
			{
				Debug.LogError(ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// 字符串MD5
		/// </summary>
		/// <returns>The md5 hash.</returns>
		/// <param name="input">Input.</param>
		public static string GetMd5Hash(string input)
		{
			using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
			{
				// Convert the input string to a byte array and compute the hash.
				byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

				// Create a new Stringbuilder to collect the bytes
				// and create a string.
				System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

				// Loop through each byte of the hashed data 
				// and format each one as a hexadecimal string.
				for (int i = 0; i < data.Length; i++)
				{
					sBuilder.Append(data[i].ToString("x2"));
				}

				// Return the hexadecimal string.
				return sBuilder.ToString();
			}
		}
    }
}
