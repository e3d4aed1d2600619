// Stands in for Unity's WWW: a GET (or a file:// read) started at construction, yielded until its answer is in.
using System;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : IDisposable, EngineLoop.IWait
	{
		readonly Task<WebReply> _reply;
		Texture2D _texture;

		public WWW(string url)
		{
			_reply = WebReply.Send("GET", url, null, null);
		}

		public bool isDone { get { return _reply.IsCompleted; } }

		public string error { get { return isDone ? _reply.Result.Error : null; } }

		public byte[] bytes { get { return isDone && _reply.Result.Body != null ? _reply.Result.Body : new byte[0]; } }

		public Texture2D texture
		{
			get
			{
				if (_texture == null)
				{
					_texture = new Texture2D(2, 2);
					_texture.LoadImage(bytes);
				}
				return _texture;
			}
		}

		bool EngineLoop.IWait.Done { get { return isDone; } }

		public void Dispose()
		{
		}
	}
}
