// Stand-in for BestHTTP's HTTPRequest: a GET, or a POST of its form fields (url-encoded), sent with HttpClient on
// a worker thread; the result and the callback arrive on the engine's main loop (EngineHost.Post). As in BestHTTP
// it is an IEnumerator that a coroutine steps until the request is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public enum HTTPMethods : byte
	{
		Get,
		Post
	}

	public enum HTTPRequestStates
	{
		Initial,
		Processing,
		Finished,
		Error,
		TimedOut
	}

	public class HTTPRequest : IEnumerator
	{
		public Uri Uri { get; private set; }
		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public HTTPMethods MethodType { get; set; }
		public HTTPResponse Response { get; private set; }
		public HTTPRequestStates State { get; private set; }
		public int DownloadLength { get; private set; }
		/// <summary>
		/// UseStreaming is only stored in this stub: the whole body arrives and the callback runs
		/// once, unlike BestHTTP, which with streaming on calls back as fragments download.
		/// </summary>
		public bool UseStreaming { get; set; }
		public int StreamFragmentSize { get; set; }
		public bool DisableCache { get; set; }

		public HTTPRequest(Uri uri) : this(uri, null)
		{
		}

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			this.callback = callback;
			StreamFragmentSize = 4 * 1024;
		}

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) : this(uri, callback)
		{
			MethodType = methodType;
		}

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Processing;
			TimeSpan connect = HTTPManager.ConnectTimeout, total = HTTPManager.RequestTimeout;
			Task.Run(async () =>
			{
				HTTPResponse response = null;
				HTTPRequestStates state = HTTPRequestStates.Finished;
				try
				{
					using (var client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = connect }) { Timeout = total })
					using (var reply = MethodType == HTTPMethods.Post ? await client.PostAsync(Uri, new FormUrlEncodedContent(fields)) : await client.GetAsync(Uri))
					{
						response = new HTTPResponse { StatusCode = (int)reply.StatusCode, Data = await reply.Content.ReadAsByteArrayAsync(), fragmentSize = StreamFragmentSize };
					}
				}
				catch (TaskCanceledException e)
				{
					state = HTTPRequestStates.TimedOut;
					Debug.LogWarning("HTTP " + Uri + ": " + e.Message);
				}
				catch (Exception e)
				{
					state = HTTPRequestStates.Error;
					Debug.LogWarning("HTTP " + Uri + ": " + e.Message);
				}
				EngineHost.Post(() =>
				{
					Response = response;
					DownloadLength = response != null && response.Data != null ? response.Data.Length : 0;
					State = state;
					if (callback != null)
						callback(this, response);
				});
			});
			return this;
		}

		// IEnumerator: the coroutine waits while the request is running.
		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return State < HTTPRequestStates.Finished;
		}

		public void Reset()
		{
			throw new NotImplementedException();
		}
	}
}
