// Stands in for Unity's UnityEngine.Networking web requests: real HTTP through HttpClient, answered asynchronously.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		string _url;
		byte[] _body;
		readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
		internal Task<WebReply> _reply;

		public string method { get; set; }

		public DownloadHandler downloadHandler { get; set; }

		public static UnityWebRequest Put(string uri, byte[] bodyData)
		{
			UnityWebRequest r = new UnityWebRequest { _url = uri, _body = bodyData, method = "PUT" };
			r.downloadHandler = new DownloadHandler(r);
			return r;
		}

		/// <summary>
		/// Unlike Unity, which throws once the request has been sent, there is no check here, and a
		/// header added after SendWebRequest is never sent, because the request message is built
		/// before SendWebRequest returns.
		/// </summary>
		public void SetRequestHeader(string name, string value)
		{
			_headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			_reply = WebReply.Send(method, _url, _body, _headers);
			return new UnityWebRequestAsyncOperation(this);
		}

		public string error
		{
			get { return _reply != null && _reply.IsCompleted ? _reply.Result.Error : null; }
		}

		// No native buffers here to release.
		public void Dispose()
		{
		}
	}

	public class DownloadHandler
	{
		readonly UnityWebRequest _request;

		internal DownloadHandler(UnityWebRequest request)
		{
			_request = request;
		}

		public string text
		{
			get
			{
				Task<WebReply> reply = _request._reply;
				if (reply == null || !reply.IsCompleted || reply.Result.Body == null) return null;
				return Encoding.UTF8.GetString(reply.Result.Body);
			}
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest _request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			_request = request;
		}

		internal override bool Done { get { return _request._reply.IsCompleted; } }
	}

	// One answer: the body, and Unity's error text when there is no good answer.
	internal sealed class WebReply
	{
		static readonly HttpClient _client = new HttpClient();

		public byte[] Body;
		public string Error;

		internal static Task<WebReply> Send(string method, string url, byte[] body, List<KeyValuePair<string, string>> headers)
		{
			Task<WebReply> task = Run(method, url, body, headers);
			EngineLoop.AddRequest(task);
			return task;
		}

		static async Task<WebReply> Run(string method, string url, byte[] body, List<KeyValuePair<string, string>> headers)
		{
			WebReply reply = new WebReply();
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					reply.Body = await System.IO.File.ReadAllBytesAsync(uri.LocalPath).ConfigureAwait(false);
					return reply;
				}
				HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), uri);
				if (body != null) msg.Content = new ByteArrayContent(body);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (msg.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
							msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						else
							msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (HttpResponseMessage res = await _client.SendAsync(msg).ConfigureAwait(false))
				{
					reply.Body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					int code = (int)res.StatusCode;
					if (code >= 400) reply.Error = "HTTP/1.1 " + code + " " + res.ReasonPhrase;
				}
			}
			catch (HttpRequestException)
			{
				reply.Error = "Cannot connect to destination host";
			}
			catch (Exception e)
			{
				reply.Error = e.Message;
			}
			return reply;
		}
	}
}
