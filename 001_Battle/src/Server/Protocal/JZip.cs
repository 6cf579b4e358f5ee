/*
 * Expands one compact message form: unCompress turns a body beginning with '#' into an object with
 * SIG "SR" whose "1"."d" holds the rest of the text, and passes any other text through unchanged.
 */
using System;
using System.IO.Compression;

namespace Server.Protocal
{
	/// <summary>
	/// GZIP 压缩解压
	/// </summary>
	public class JZip
	{
		public JZip()
		{				
		}
		public static string compress(string str)
        {
			string rs = string.Empty;
			rs = str.Replace("\\{\"0\":8,\"SIG\":\"SR\",\"1\":\\{\"uid\":","#"); 
			rs = rs.Replace(",\"d\":\"","~");
            rs = rs.Replace("\"\\},\"2\":110\\}", "@");
            return str;
        }
		public static string unCompress(string str)
        {
			string rs = string.Empty;
			if(!str.StartsWith("#"))
            {
                return str;
			}
			// Every '#' is removed; for example, "#ab" becomes {"SIG":"SR","1":{"d":"ab"}}.
			rs = str.Replace("#", string.Empty);
			rs = "{\"SIG\":\"SR\",\"1\":{\"d\":\""+rs+"\"}}";
            return rs;
        }
    }
}
