// Stand-in for BestHTTP's HTTPResponse: the status and body of a finished request.
using System;
using System.Collections.Generic;
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		public int StatusCode { get; internal set; }
		internal byte[] Data { get; set; }
		internal int fragmentSize;

		public string DataAsText
		{
			get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
		}

		/// <summary>The body in pieces of the request's StreamFragmentSize; each piece is handed out once.</summary>
		public List<byte[]> GetStreamedFragments()
		{
			var list = new List<byte[]>();
			if (Data == null)
				return list;
			int size = fragmentSize > 0 ? fragmentSize : Math.Max(Data.Length, 1);
			for (int i = 0; i < Data.Length; i += size)
			{
				var part = new byte[Math.Min(size, Data.Length - i)];
				Array.Copy(Data, i, part, 0, part.Length);
				list.Add(part);
			}
			Data = null;
			return list;
		}
	}
}
