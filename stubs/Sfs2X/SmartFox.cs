// Stands in for Sfs2X.SmartFox, the SmartFoxServer 2X client: a TCP connection to the game server (one JSON line {"cmd", "params"} per message), events queued by a reader thread and dispatched from ProcessEvents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, List<EventListenerDelegate>> _listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly Queue<BaseEvent> _queue = new Queue<BaseEvent>();
		readonly object _lock = new object();
		TcpClient _client;
		StreamWriter _writer;
		volatile bool _connected;
		// Requests sent and not yet followed by a line from the server: the frames wait a little for that line.
		readonly List<TaskCompletionSource<bool>> _answers = new List<TaskCompletionSource<bool>>();
		const int AnswerWaitMs = 1000;

		public bool IsConnected { get { return _connected; } }

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (!_listeners.TryGetValue(eventType, out list))
				_listeners[eventType] = list = new List<EventListenerDelegate>();
			list.Add(listener);
		}

		/// <summary>Connects in the background; CONNECTION tells the outcome (params "success", "errorMessage").</summary>
		public void Connect(string host, int port)
		{
			TcpClient client = new TcpClient();
			lock (_lock)
				_client = client;
			Thread t = new Thread(() => Run(client, host, port));
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>Closes the connection; CONNECTION_LOST follows with reason "manual".</summary>
		public void Disconnect()
		{
			TcpClient c;
			lock (_lock)
			{
				c = _client;
				_client = null;
				_writer = null;
				_connected = false;
			}
			if (c != null)
			{
				c.Close();
				Enqueue(new SFSEvent(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "manual" } }));
			}
		}

		public void Send(IRequest request)
		{
			// Each request goes out as one JSON text line ending in a newline, where the real
			// client sends SmartFox's binary messages.
			string line = "{\"cmd\":" + JsonSerializer.Serialize(request.Cmd) + ",\"params\":" + request.Params.ToJson() + "}";
			lock (_lock)
			{
				if (_writer == null)
					return;
				try { _writer.WriteLine(line); }
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
			TaskCompletionSource<bool> answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			lock (_answers)
				_answers.Add(answer);
			// Each send also makes the following frames wait up to a second of real time for the
			// server's next line, which the real client never does.
			UnityEngine.EngineLoop.AddRequest(answer.Task, AnswerWaitMs);
		}

		void Answered()
		{
			lock (_answers)
			{
				foreach (TaskCompletionSource<bool> a in _answers) a.TrySetResult(true);
				_answers.Clear();
			}
		}

		/// <summary>Hands the queued events to their listeners, on the caller's (main) thread.</summary>
		public void ProcessEvents()
		{
			List<BaseEvent> events = new List<BaseEvent>();
			lock (_queue)
			{
				while (_queue.Count > 0)
					events.Add(_queue.Dequeue());
			}
			foreach (BaseEvent e in events)
			{
				List<EventListenerDelegate> list;
				if (_listeners.TryGetValue(e.Type, out list))
				{
					foreach (EventListenerDelegate l in list.ToArray())
						l(e);
				}
			}
		}

		void Enqueue(BaseEvent e)
		{
			lock (_queue)
				_queue.Enqueue(e);
		}

		void Run(TcpClient client, string host, int port)
		{
			StreamReader reader;
			try
			{
				client.Connect(host, port);
				NetworkStream stream = client.GetStream();
				reader = new StreamReader(stream, Encoding.UTF8);
				lock (_lock)
				{
					if (_client != client)
					{
						client.Close();
						return;
					}
					_writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
					_connected = true;
				}
			}
			catch (Exception ex)
			{
				client.Close();
				lock (_lock)
				{
					if (_client != client)
						return;
					_client = null;
				}
				Enqueue(new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false }, { "errorMessage", ex.Message } }));
				return;
			}
			Enqueue(new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } }));

			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length > 0)
						Enqueue(Read(line));
					Answered();
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }

			Answered();
			bool lost;
			lock (_lock)
			{
				lost = _client == client;
				if (lost)
				{
					_client = null;
					_writer = null;
					_connected = false;
				}
			}
			client.Close();
			if (lost)
				Enqueue(new SFSEvent(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "unknown" } }));
		}

		/// <summary>"login" → LOGIN (params "data"), "loginError" → LOGIN_ERROR ("errorMessage", "errorCode"), any other cmd → EXTENSION_RESPONSE ("cmd", "params").</summary>
		static BaseEvent Read(string line)
		{
			string cmd;
			ISFSObject p;
			using (JsonDocument doc = JsonDocument.Parse(line))
			{
				cmd = doc.RootElement.GetProperty("cmd").GetString();
				JsonElement pe;
				p = doc.RootElement.TryGetProperty("params", out pe) && pe.ValueKind == JsonValueKind.Object
					? SFSObject.NewFromJsonData(pe.GetRawText()) : new SFSObject();
			}
			if (cmd == "login")
				return new SFSEvent(SFSEvent.LOGIN, new Dictionary<string, object> { { "data", p } });
			if (cmd == "loginError")
				return new SFSEvent(SFSEvent.LOGIN_ERROR, new Dictionary<string, object> { { "errorMessage", p.GetUtfString("errorMessage") }, { "errorCode", (short)p.GetInt("errorCode") } });
			return new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", cmd }, { "params", p } });
		}
	}
}
